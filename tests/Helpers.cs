using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The forms share one display and the device folders; the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A device folder the programs name (such as "/Program Files/FilePath"), made empty for a test;
    /// whatever was there is set aside and put back afterwards.
    /// </summary>
    sealed class DeviceFolder : IDisposable
    {
        public readonly string Path;
        readonly string saved;

        public DeviceFolder(string path)
        {
            Path = path;
            saved = path + ".saved-by-tests";
            if (Directory.Exists(path))
                Directory.Move(path, saved);
            Directory.CreateDirectory(path);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
            if (Directory.Exists(saved))
                Directory.Move(saved, Path);
        }
    }

    static class UI
    {
        /// <summary>
        /// Runs an action that opens message boxes or modal forms, closing each new one as it shows;
        /// returns them in the order they showed.
        /// </summary>
        public static List<Form> Dismissing(Action action)
        {
            List<Form> before = new List<Form>();
            foreach (Form f in Application.OpenForms)
                before.Add(f);
            List<Form> shown = new List<Form>();
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in new List<Form>(OpenForms()))
                {
                    if (!before.Contains(f) && !shown.Contains(f) && f.Visible)
                    {
                        shown.Add(f);
                        f.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }

        static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms)
                yield return f;
        }

        // A private member of the owner's class or of one it derives from.
        static T Member<T>(object owner, Func<Type, T> find) where T : MemberInfo
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                T member = find(type);
                if (member != null)
                    return member;
            }
        }

        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        public static T Field<T>(object owner, string name)
        {
            return (T)Member(owner, t => t.GetField(name, Private)).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            Member(owner, t => t.GetField(name, Private)).SetValue(owner, value);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return Member(owner, t => t.GetMethod(name, Private)).Invoke(owner, args);
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }
    }
}
