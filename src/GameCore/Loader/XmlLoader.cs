/*
 * Provides XElement extension helpers for reading config attributes: a string reader that is
 * either required or falls back to a default, a presence check, and a lenient integer-list parser
 * built on the string reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameCore.Loader
{
    /// <summary>
    /// Contract for an entry that fills itself from one XML element and returns a bool.
    /// </summary>
    public interface ICfgEntry
    {
        bool Load(XElement element);
    }

    public static class XmlLoader
    {
        public static string GetAttribute(this XElement em, string att, string def = null)
        {
            var attribute = em.Attribute(att);
            if (attribute != null)
            {
                return attribute.Value;
            }
            // A null default makes the attribute required, so a missing one throws
            // KeyNotFoundException naming the element and attribute; any non-null default is
            // returned instead.
            if (def != null)
            {
                return def;
            }
            var em_str = string.Format("em:{0}  att:{1} not found", em, att);
            throw new KeyNotFoundException(em_str);
        }

        public static bool HasAttribute(this XElement em, string att)
        {
            return em.Attribute(att) != null;
        }
        
        public static int[] GetIntArray(this XElement em, string att, char separator = ',')
        {
            // Passing a non-null default means a missing attribute yields an empty array instead
            // of throwing.
            var attValue = GetAttribute(em, att, string.Empty);
            if (string.IsNullOrEmpty(attValue))
            {
                return new int[0];
            }
            var items = attValue.Split(separator);
            List<int> list = new List<int>();
            for (int i = 0; i < items.Length; i++)
            {
                // Blank and non-numeric items are skipped without error, so "1,,x,3" gives [1, 3].
                if (string.IsNullOrEmpty(items[i]))
                {
                    continue;
                }
                int result;
                if (!int.TryParse(items[i], out result))
                {
                    continue;
                }
                list.Add(result);
            }
            return list.ToArray();
        }
    }
}
