/*
 * Answers type lookups and instance creation for BaseMainWindow with ConcreteBaseMainWindow, and
 * forwards every other type unchanged to the provider registered for Form.
 */
using System;
using System.ComponentModel;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Lets the designer create the abstract <see cref="BaseMainWindow"/>: its type is reported and
    /// created as <see cref="ConcreteBaseMainWindow"/>.
    /// </summary>
    internal class ConcreteBaseMainWindowClassProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// The Form provider is the parent, so everything not redirected below is described and
        /// created as for a plain form.
        /// </summary>
        public ConcreteBaseMainWindowClassProvider()
            : base(TypeDescriptor.GetProvider(typeof(System.Windows.Forms.Form)))
        {
        }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            if (objectType == typeof(BaseMainWindow))
            {
                return typeof(ConcreteBaseMainWindow);
            }
            return base.GetReflectionType(objectType, instance);
        }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            // Only the type is swapped; argTypes and args are forwarded as given.
            if (objectType == typeof(BaseMainWindow))
            {
                objectType = typeof(ConcreteBaseMainWindow);
            }
            return base.CreateInstance(provider, objectType, argTypes, args);
        }
    }
}
