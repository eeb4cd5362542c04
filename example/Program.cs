using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Loads the scene, then runs one typed line at a time and prints the frame after it:
    /// "OBJECT METHOD [ARGS]" calls a public method or sets a field, "wait SECONDS" runs frames.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scene scene = Scene.Load();
            Dictionary<string, object> objects = new Dictionary<string, object>
            {
                ["ui"] = scene.ui, ["gm"] = scene.gm, ["menu"] = scene.menu, ["setting"] = scene.setting,
                ["skin"] = scene.skin, ["challenge"] = scene.challenge, ["game"] = scene.game, ["revive"] = scene.revive
            };
            string line, printed = null;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                try
                {
                    bool wait = words[0] == "wait" && words.Length == 2;
                    if (wait)
                    {
                        // What shows for a while during the wait is printed too.
                        string view = scene.Frame(false);
                        scene.Wait(float.Parse(words[1], CultureInfo.InvariantCulture), () =>
                        {
                            string now = scene.Frame(false);
                            if (now != view)
                                Console.WriteLine(printed = scene.Frame());
                            view = now;
                        });
                    }
                    else if (words.Length >= 2 && objects.ContainsKey(words[0]))
                        Run(objects[words[0]], words[1], words.Skip(2).ToArray());
                    else
                        throw new ArgumentException("expected OBJECT METHOD [ARGS] or wait SECONDS; objects: " + string.Join(" ", objects.Keys));
                    string frame = scene.Frame();
                    if (!wait || frame != printed)
                        Console.WriteLine(printed = frame);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
            }
        }

        /// <summary>
        /// Calls the public method that takes this many arguments, leaving optional ones out, or sets
        /// the public field.
        /// </summary>
        private static void Run(object target, string member, string[] args)
        {
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == member
                && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length);
            FieldInfo field = target.GetType().GetField(member);
            if (method != null)
                method.Invoke(target, method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray());
            else if (field != null && args.Length == 1)
                field.SetValue(target, Convert(args[0], field.FieldType));
            else
                throw new ArgumentException("no method or field " + member + " taking " + args.Length + " argument(s)");
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(Vector3))
            {
                float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(xyz[0], xyz[1], xyz[2]);
            }
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
