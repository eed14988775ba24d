using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using Microsoft.Extensions.DependencyInjection;
using Unity;
using Unity.Exceptions;
using Unity.Lifetime;

namespace Dalrozo.Data.SelfHosting
{
    /// <summary>
    /// Web API dependency resolver and service provider over the Unity container; each scope is a
    /// child container, which owns the objects registered with a hierarchical lifetime (the DbContext).
    /// </summary>
    public class ServiceProvider : IDependencyResolver, IServiceProvider, IServiceScopeFactory, IServiceScope
    {
        public ServiceProvider(IUnityContainer container)
        {
            Container = container;
            // Objects built in this container (the DbContext, the scheduled jobs) receive this
            // provider as their IServiceProvider and IServiceScopeFactory.
            container.RegisterInstance<IServiceProvider>(this, new ExternallyControlledLifetimeManager());
            container.RegisterInstance<IServiceScopeFactory>(this, new ExternallyControlledLifetimeManager());
        }

        private IUnityContainer Container { get; }

        IServiceProvider IServiceScope.ServiceProvider => this;

        /// <summary>
        /// Null when the type cannot be built, as Web API expects of a dependency resolver.
        /// </summary>
        public object GetService(Type serviceType)
        {
            try
            {
                return Container.Resolve(serviceType);
            }
            catch (ResolutionFailedException)
            {
                return null;
            }
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            try
            {
                return Container.ResolveAll(serviceType);
            }
            catch (ResolutionFailedException)
            {
                return new List<object>();
            }
        }

        public IDependencyScope BeginScope()
        {
            return new ServiceProvider(Container.CreateChildContainer());
        }

        public IServiceScope CreateScope()
        {
            return new ServiceProvider(Container.CreateChildContainer());
        }

        public void Dispose()
        {
            Container.Dispose();
        }
    }
}
