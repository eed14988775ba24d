using Dalrozo.Data.DTOs;
using Dalrozo.Data.SelfHosting.Converters.Patrimoine;
using AutoMapper;
using AutoMapper.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Unity;

namespace Dalrozo.Data.SelfHosting
{
    /// <summary>
    /// Configuration du Mapper statique d'AutoMapper : les profils du projet, puis les projections
    /// déclarées par les attributs [AutoMapper...] des DTOs. Les convertisseurs, résolveurs et
    /// actions sont résolus depuis le container Unity, où GetContainer les inscrit.
    /// </summary>
    public static class AutoMapperConfiguration
    {
        public static void Initialize(IUnityContainer container)
        {
            // Assemblies of the profiles and of the attributed DTOs: converters (003), DTOs (002)
            // and this host.
            Assembly[] assemblies = new[] { typeof(PatrimoineDTOConverter).Assembly, typeof(DTO).Assembly, Assembly.GetExecutingAssembly() }
                .Distinct().ToArray();

            List<Profile> profiles = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => typeof(Profile).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (Profile)Activator.CreateInstance(t))
                .ToList();

            // The maps the profiles write themselves, ReverseMap included. An attribute never
            // creates one of these again and never puts its type converter on it, because a
            // converter would replace the profile's member rules (Map(dto, entity) updates in place).
            var profileMaps = new HashSet<TypePair>(profiles
                .SelectMany(p => ((IProfileConfiguration)p).TypeMapConfigs)
                .SelectMany(c => c.ReverseTypeMap == null ? new[] { c.Types } : new[] { c.Types, c.ReverseTypeMap.Types }));

            // Attribute settings by map: [AutoMapper(typeof(E))] on a DTO declares E -> DTO and
            // DTO -> E; [AutoMapperTypeConverter] and [AutoMapperAfterMap] go on E -> DTO, their
            // Reverse forms on DTO -> E.
            var typeConverters = new Dictionary<TypePair, Type>();
            var afterMaps = new Dictionary<TypePair, List<Type>>();
            var attributeMaps = new List<TypePair>();
            var reverseMaps = new HashSet<TypePair>();
            foreach (Type dtoType in assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsClass))
            {
                var autoMapper = (AutoMapperAttribute)dtoType.GetCustomAttributes(typeof(AutoMapperAttribute), false).FirstOrDefault();
                if (autoMapper?.SourceType == null)
                    continue;

                TypePair forward = new TypePair(autoMapper.SourceType, dtoType);
                TypePair reverse = new TypePair(dtoType, autoMapper.SourceType);
                attributeMaps.Add(forward);
                attributeMaps.Add(reverse);
                reverseMaps.Add(reverse);

                foreach (AutoMapperTypeConverterAttribute converter in dtoType.GetCustomAttributes(typeof(AutoMapperTypeConverterAttribute), false))
                    if (converter.TypeConverterType != null)
                        typeConverters[converter is AutoMapperTypeConverterReverseAttribute ? reverse : forward] = converter.TypeConverterType;

                foreach (AutoMapperAfterMapAttribute afterMap in dtoType.GetCustomAttributes(typeof(AutoMapperAfterMapAttribute), false))
                    if (afterMap.MappingActionType != null)
                    {
                        TypePair pair = afterMap.Reverse ? reverse : forward;
                        if (!afterMaps.ContainsKey(pair))
                            afterMaps[pair] = new List<Type>();
                        afterMaps[pair].Add(afterMap.MappingActionType);
                    }
            }

            Mapper.Initialize(cfg =>
            {
                cfg.ConstructServicesUsing(type => container.Resolve(type));
                // DbContext.Insert/Update map an entity onto its EF proxy (CreateProxyObject): the
                // proxy's public field _entityWrapper belongs to EF and is no member to map.
                cfg.ShouldMapField = field => field.IsPublic && field.Name != "_entityWrapper";

                foreach (Profile profile in profiles)
                    cfg.AddProfile(profile);

                // DTO -> entity maps are checked on nothing, as ReverseMap does: the entity has
                // members the DTO does not carry.
                // An abstract destination (PatrimoineMobile, ...) is reached through the maps of the
                // derived types, chosen by the runtime type of the source.
                foreach (TypePair pair in attributeMaps.Distinct().Where(p => !profileMaps.Contains(p)))
                {
                    var map = cfg.CreateMap(pair.SourceType, pair.DestinationType, reverseMaps.Contains(pair) ? MemberList.None : MemberList.Destination);
                    if (pair.DestinationType.IsAbstract)
                        map.IncludeAllDerived();
                    // DTO -> entity sets the …Id members and leaves the related entities alone: a
                    // detached related object copied over would be inserted as a new row, and a
                    // stored entity's child rows replaced. Children are mapped onto a new entity only.
                    if (reverseMaps.Contains(pair))
                        foreach (PropertyInfo property in pair.DestinationType.GetProperties())
                            if (typeof(Models.Entity).IsAssignableFrom(property.PropertyType))
                                map.ForMember(property.Name, opt => opt.Ignore());
                            else if (typeof(IEnumerable<Models.Entity>).IsAssignableFrom(property.PropertyType))
                                map.ForMember(property.Name, opt => opt.PreCondition((source, destination, context) => !(property.GetValue(destination) as IEnumerable<Models.Entity>)?.Any() ?? true));
                }

                // Runs on every map, the profiles' ones included.
                cfg.ForAllMaps((typeMap, expression) =>
                {
                    Type converterType;
                    if (!profileMaps.Contains(typeMap.Types) && typeConverters.TryGetValue(typeMap.Types, out converterType))
                    {
                        expression.ConvertUsing(converterType);
                        return;
                    }

                    // [AutoMapperValueResolver] on a destination property, when the map has no rule
                    // of its own for that member and the resolver takes this source and destination.
                    // A profile map gets only the properties its destination declares: the inherited
                    // ones come from the base map the profile includes.
                    bool profileMap = profileMaps.Contains(typeMap.Types);
                    foreach (PropertyInfo property in typeMap.DestinationType.GetProperties())
                    {
                        if (profileMap && property.DeclaringType != typeMap.DestinationType)
                            continue;
                        var resolver = (AutoMapperValueResolverAttribute)Attribute.GetCustomAttribute(property, typeof(AutoMapperValueResolverAttribute), true);
                        if (resolver?.ValueResolverType == null)
                            continue;
                        Type resolverInterface = GetGenericInterface(resolver.ValueResolverType, typeof(IValueResolver<,,>));
                        if (resolverInterface == null ||
                            !resolverInterface.GetGenericArguments()[0].IsAssignableFrom(typeMap.SourceType) ||
                            !resolverInterface.GetGenericArguments()[1].IsAssignableFrom(typeMap.DestinationType))
                            continue;
                        PropertyMap propertyMap = typeMap.GetExistingPropertyMapFor(property);
                        if (propertyMap != null && (propertyMap.Ignored || propertyMap.IsResolveConfigured))
                            continue;
                        expression.ForMember(property.Name, opt => opt.MapFrom(resolver.ValueResolverType));
                    }

                    List<Type> actionTypes;
                    if (afterMaps.TryGetValue(typeMap.Types, out actionTypes))
                        foreach (Type actionType in actionTypes)
                            typeMap.AddAfterMapAction((LambdaExpression)typeof(AutoMapperConfiguration)
                                .GetMethod(nameof(AfterMapAction), BindingFlags.NonPublic | BindingFlags.Static)
                                .MakeGenericMethod(typeMap.SourceType, typeMap.DestinationType)
                                .Invoke(null, new object[] { actionType }));
                });
            });

            // Mapper.Configuration.AssertConfigurationIsValid() is not called: the project's maps do
            // not pass it (Patrimoine -> PatrimoineOdataDTO is written in two profiles, and several
            // profile and DTO maps leave destination members unmapped).
        }

        /// <summary>
        /// The action is resolved at each map through the configured service constructor, as
        /// AutoMapper's own AfterMap&lt;TMappingAction&gt;() does.
        /// </summary>
        private static Expression<Action<TSource, TDestination, ResolutionContext>> AfterMapAction<TSource, TDestination>(Type mappingActionType)
        {
            return (source, destination, context) =>
                ((IMappingAction<TSource, TDestination>)context.Options.ServiceCtor(mappingActionType)).Process(source, destination);
        }

        private static Type GetGenericInterface(Type type, Type genericInterface)
        {
            return new[] { type }.Concat(type.GetInterfaces())
                .FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == genericInterface);
        }
    }
}
