// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass) and the Java side behind
// it: the phone and its ad service. Each call is printed with its arguments; questions answer
// false or null unless a test's own call said otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private static Dictionary<string, object> answers = new Dictionary<string, object>();
        private string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("java " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            object answer;
            return answers.TryGetValue(methodName, out answer) ? (ReturnType)answer : default(ReturnType);
        }

        /// <summary>
        /// A handle on the Java static field, such as UnityPlayer.currentActivity.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public override string ToString()
        {
            return className;
        }

        /// <summary>
        /// For tests: what the Java side answers to a question from now on.
        /// </summary>
        public static void Answer(string methodName, object answer)
        {
            answers[methodName] = answer;
        }

        /// <summary>
        /// For tests: the Java side calling back into the game, as UnityPlayer.UnitySendMessage does.
        /// </summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject.Find(objectName).SendMessage(methodName, message);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
