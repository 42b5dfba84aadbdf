/*
 * Creates one shared T per type, lazily, through a nested static holder class.
 */
using System;

public class SingleInstance<T>
{
	private static class SingletonCreator
	{
		internal static readonly T instance = Activator.CreateInstance<T>();
	}

	public static T Instance {
		get {
			return SingletonCreator.instance;
		}
	}
}
