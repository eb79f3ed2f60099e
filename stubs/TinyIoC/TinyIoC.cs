// Stand-in for the TinyIoC library, written from this project's calls (the enums in src/ThirdParty/TinyIoC/TinyIoC/DuplicateImplementationActions.cs complete it).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyIoC
{
    #region Exceptions

    /// <summary>
    /// Thrown when the container can't produce an instance of a type.
    /// </summary>
    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type)
            : base("Unable to resolve type: " + type.FullName)
        {
        }

        public TinyIoCResolutionException(Type type, Exception innerException)
            : base("Unable to resolve type: " + type.FullName, innerException)
        {
        }
    }

    #endregion

    #region Factory parameters

    /// <summary>
    /// Named parameters handed to a factory registration. The container always passes an empty set.
    /// </summary>
    public sealed class NamedParameterOverloads : Dictionary<string, object>
    {
        public static NamedParameterOverloads Default
        {
            get { return new NamedParameterOverloads(); }
        }
    }

    #endregion

    #region TinyIoCContainer

    /// <summary>
    /// A small, thread-safe service container.
    /// Defaults (as in TinyIoC): a registered instance is a singleton; an interface/implementation pair is a
    /// singleton unless AsMultiInstance() is called; a factory is called on every Resolve unless AsSingleton()
    /// is called; an unregistered concrete class is built through its public constructor on every Resolve.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        #region Registration record

        internal enum RegistrationKind
        {
            Instance,
            Type,
            Factory
        }

        internal sealed class Registration
        {
            public RegistrationKind Kind;
            public Type ImplementationType;
            public Func<TinyIoCContainer, NamedParameterOverloads, object> Factory;
            public bool IsSingleton;
            public object Instance;
            public readonly object InstanceLock = new object();
        }

        #endregion

        #region Fluent options

        /// <summary>
        /// Returned by every Register call; changes the lifetime of that registration.
        /// </summary>
        public sealed class RegisterOptions
        {
            private readonly Registration _registration;

            internal RegisterOptions(Registration registration)
            {
                _registration = registration;
            }

            public RegisterOptions AsSingleton()
            {
                lock (_registration.InstanceLock)
                {
                    _registration.IsSingleton = true;
                }

                return this;
            }

            public RegisterOptions AsMultiInstance()
            {
                lock (_registration.InstanceLock)
                {
                    if (_registration.Kind == RegistrationKind.Instance)
                    {
                        throw new InvalidOperationException("A registered instance can't be made multi-instance.");
                    }

                    _registration.IsSingleton = false;
                    _registration.Instance = null;
                }

                return this;
            }
        }

        #endregion

        #region Fields and life cycle

        private static readonly TinyIoCContainer _current = new TinyIoCContainer();

        private readonly object _registrationsLock = new object();
        private readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();

        [ThreadStatic]
        private static List<Type> _resolvingTypes;

        public static TinyIoCContainer Current
        {
            get { return _current; }
        }

        public TinyIoCContainer()
        {
        }

        #endregion

        #region Register

        public RegisterOptions Register<RegisterType>(RegisterType instance)
            where RegisterType : class
        {
            return Register<RegisterType>(instance, string.Empty);
        }

        public RegisterOptions Register<RegisterType>(RegisterType instance, string name)
            where RegisterType : class
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            var oRegistration = new Registration
            {
                Kind = RegistrationKind.Instance,
                ImplementationType = instance.GetType(),
                IsSingleton = true,
                Instance = instance
            };

            return AddRegistration(typeof(RegisterType), name, oRegistration);
        }

        public RegisterOptions Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType
        {
            return Register<RegisterType, RegisterImplementation>(string.Empty);
        }

        public RegisterOptions Register<RegisterType, RegisterImplementation>(string name)
            where RegisterType : class
            where RegisterImplementation : class, RegisterType
        {
            var oRegistration = new Registration
            {
                Kind = RegistrationKind.Type,
                ImplementationType = typeof(RegisterImplementation),
                IsSingleton = true
            };

            return AddRegistration(typeof(RegisterType), name, oRegistration);
        }

        public RegisterOptions Register<RegisterType>(Func<TinyIoCContainer, NamedParameterOverloads, RegisterType> factory)
            where RegisterType : class
        {
            return Register<RegisterType>(factory, string.Empty);
        }

        public RegisterOptions Register<RegisterType>(Func<TinyIoCContainer, NamedParameterOverloads, RegisterType> factory, string name)
            where RegisterType : class
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            var oRegistration = new Registration
            {
                Kind = RegistrationKind.Factory,
                Factory = (c, p) => factory(c, p),
                IsSingleton = false
            };

            return AddRegistration(typeof(RegisterType), name, oRegistration);
        }

        private RegisterOptions AddRegistration(Type registerType, string name, Registration registration)
        {
            lock (_registrationsLock)
            {
                // A later registration under the same type and name replaces the earlier one.
                _registrations[(registerType, name ?? string.Empty)] = registration;
            }

            return new RegisterOptions(registration);
        }

        #endregion

        #region Resolve

        public ResolveType Resolve<ResolveType>()
            where ResolveType : class
        {
            return (ResolveType)ResolveInternal(typeof(ResolveType), string.Empty);
        }

        /// <summary>
        /// Resolves the registration made under this name; when there is none, falls back to the unnamed one.
        /// </summary>
        public ResolveType Resolve<ResolveType>(string name)
            where ResolveType : class
        {
            return (ResolveType)ResolveInternal(typeof(ResolveType), name ?? string.Empty);
        }

        private object ResolveInternal(Type resolveType, string name)
        {
            Registration oRegistration = FindRegistration(resolveType, name);

            if (oRegistration == null && name.Length > 0)
            {
                oRegistration = FindRegistration(resolveType, string.Empty);
            }

            if (resolveType == typeof(TinyIoCContainer) && oRegistration == null)
            {
                return this;
            }

            if (_resolvingTypes == null)
            {
                _resolvingTypes = new List<Type>();
            }

            if (_resolvingTypes.Contains(resolveType))
            {
                // A constructor depends on itself, directly or through others.
                throw new TinyIoCResolutionException(resolveType);
            }

            _resolvingTypes.Add(resolveType);

            try
            {
                if (oRegistration != null)
                {
                    return ResolveRegistration(resolveType, oRegistration);
                }

                return Construct(resolveType);
            }
            finally
            {
                _resolvingTypes.RemoveAt(_resolvingTypes.Count - 1);
            }
        }

        private Registration FindRegistration(Type resolveType, string name)
        {
            lock (_registrationsLock)
            {
                Registration oRegistration;
                _registrations.TryGetValue((resolveType, name), out oRegistration);
                return oRegistration;
            }
        }

        private object ResolveRegistration(Type resolveType, Registration registration)
        {
            if (registration.Kind == RegistrationKind.Instance)
            {
                return registration.Instance;
            }

            bool bSingleton;

            lock (registration.InstanceLock)
            {
                bSingleton = registration.IsSingleton;
            }

            if (!bSingleton)
            {
                return CreateFromRegistration(resolveType, registration);
            }

            lock (registration.InstanceLock)
            {
                if (registration.Instance == null)
                {
                    registration.Instance = CreateFromRegistration(resolveType, registration);
                }

                return registration.Instance;
            }
        }

        private object CreateFromRegistration(Type resolveType, Registration registration)
        {
            if (registration.Kind == RegistrationKind.Type)
            {
                return Construct(registration.ImplementationType);
            }

            object oResult;

            try
            {
                oResult = registration.Factory(this, NamedParameterOverloads.Default);
            }
            catch (Exception oException)
            {
                throw new TinyIoCResolutionException(resolveType, oException);
            }

            if (oResult == null)
            {
                throw new TinyIoCResolutionException(resolveType);
            }

            return oResult;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Delegates and interfaces never pass this check, so an unregistered Func&lt;T&gt; or
        /// IEnumerable&lt;T&gt; parameter can't be supplied here, while TinyIoC answers
        /// Func&lt;T&gt; with a factory and IEnumerable&lt;T&gt; with all registrations of T.
        /// </summary>
        private static bool IsConstructable(Type type)
        {
            return type.IsClass
                && !type.IsAbstract
                && !type.ContainsGenericParameters
                && type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        private bool CanResolveParameterType(Type type)
        {
            if (type == typeof(TinyIoCContainer))
            {
                return true;
            }

            lock (_registrationsLock)
            {
                if (_registrations.ContainsKey((type, string.Empty)))
                {
                    return true;
                }
            }

            return IsConstructable(type);
        }

        /// <summary>
        /// Builds a concrete class through the public constructor with the most parameters that can all be
        /// supplied (from the container, or from the parameter's default value).
        /// </summary>
        private object Construct(Type implementationType)
        {
            if (!IsConstructable(implementationType))
            {
                throw new TinyIoCResolutionException(implementationType);
            }

            ConstructorInfo[] aConstructors = implementationType
                .GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .ToArray();

            foreach (ConstructorInfo oConstructor in aConstructors)
            {
                ParameterInfo[] aParameters = oConstructor.GetParameters();
                object[] aArguments = new object[aParameters.Length];
                bool bResolved = true;

                for (int i = 0; i < aParameters.Length && bResolved; i++)
                {
                    ParameterInfo oParameter = aParameters[i];

                    if (CanResolveParameterType(oParameter.ParameterType))
                    {
                        try
                        {
                            aArguments[i] = ResolveInternal(oParameter.ParameterType, string.Empty);
                            continue;
                        }
                        catch (TinyIoCResolutionException)
                        {
                            // Fall back to the default value below, if there is one.
                        }
                    }

                    if (oParameter.HasDefaultValue)
                    {
                        aArguments[i] = oParameter.DefaultValue;
                    }
                    else
                    {
                        bResolved = false;
                    }
                }

                if (!bResolved)
                {
                    continue;
                }

                try
                {
                    return oConstructor.Invoke(aArguments);
                }
                catch (TargetInvocationException oException)
                {
                    throw new TinyIoCResolutionException(implementationType, oException.InnerException ?? oException);
                }
            }

            throw new TinyIoCResolutionException(implementationType);
        }

        #endregion
    }

    #endregion
}
