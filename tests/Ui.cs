/*
 * Reflection helpers that let tests read a form's private fields and invoke its private handlers
 * as its own events would. Parallel test runs are switched off for the whole assembly, since the
 * tests share files, the clipboard and the process-wide web proxy.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Reaches the private controls and handlers of a form, as its own events would.
    /// </summary>
    public static class Ui
    {
        public static T Get<T>(object target, string name)
        {
            // The lookup covers only the object's runtime type, so a private field declared in a
            // base class is not found.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets assertions see the handler's own exception
                // instead of the reflection wrapper.
                throw e.InnerException;
            }
        }

        public static void Click(Form form, string name)
        {
            Call(form, name, form, EventArgs.Empty);
        }
    }
}
