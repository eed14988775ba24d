/*
 * Builds Entity Framework queries over patrimoine entities. Every public method returns a
 * queryable that has not yet run, so callers can add filters or projections before the database is
 * hit. The reusable predicates are built by hand as expression trees: not archived, type bitmask,
 * and current affectation. They are generic in the entity subtype, so the same predicate can be
 * applied to the base set or to a derived set. GetPatrimoines chains them in order: active rows,
 * then the optional type filter, then the current-affectation filter. The SIG lookups match a
 * characteristic whose model id is 7 against the given text, and they return an empty queryable
 * for blank input.
 */
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interfaces.DalrozoV6;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Receives the collaborating services by injection and keeps them in the private
        /// properties below; only the database context goes to the base service.
        /// </summary>
        public PatrimoineService(IDbContext dbContext,
            IUtilisateursService utilisateursService,
            IUtilisateurAffectationTiersService utilisateurAffectationTiersService,
            IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService,
            IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService,
            IEquipementValeurCaracteristiqueListeService equipementValeurCaracteristiqueListeService,
            IEquipementReleveCaracteristiqueService equipementReleveCaracteristiqueService,
            IConfigurationUtilisateurService configurationUtilisateurService,
            INaturePatrimoineService naturePatrimoineService,
            ICaracteristiquesService caracteristiquesService,
            ICaracteristiqueListesService caracteristiqueListesService,
            IConfigurationApplicationService configurationApplicationService, IPatrimoineNotationService patrimoineNotationService,

            IInterfaceeDalrozoV6Service interfaceeDalrozoV6Service, IDalrozoWebLogManager logManager)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
            UtilisateurAffectationTiersService = utilisateurAffectationTiersService;
            UtilisateurAffectationTypePatrimoineService = utilisateurAffectationTypePatrimoineService;
            UtilisateurAffectationNaturePatrimoineService = utilisateurAffectationNaturePatrimoineService;
            EquipementValeurCaracteristiqueListeService = equipementValeurCaracteristiqueListeService;
            EquipementReleveCaracteristiqueService = equipementReleveCaracteristiqueService;
            ConfigurationUtilisateurService = configurationUtilisateurService;
            NaturePatrimoineService = naturePatrimoineService;
            CaracteristiqueListesService = caracteristiqueListesService;
            ConfigurationApplicationService = configurationApplicationService;
            PatrimoineNotationService = patrimoineNotationService;
            InterfaceeDalrozoV6Service = interfaceeDalrozoV6Service;
            Log = logManager.Log;
        }

        private Services.Configuration.IUtilisateursService UtilisateursService { get; set; }

        private Services.Configuration.IUtilisateurAffectationTiersService UtilisateurAffectationTiersService { get; set; }

        private IUtilisateurAffectationTypePatrimoineService UtilisateurAffectationTypePatrimoineService { get; set; }

        private IUtilisateurAffectationNaturePatrimoineService UtilisateurAffectationNaturePatrimoineService { get; set; }

        private IEquipementValeurCaracteristiqueListeService EquipementValeurCaracteristiqueListeService { get; set; }

        private IEquipementReleveCaracteristiqueService EquipementReleveCaracteristiqueService { get; set; }

        private IConfigurationUtilisateurService ConfigurationUtilisateurService { get; set; }

        private INaturePatrimoineService NaturePatrimoineService { get; set; }

        private ICaracteristiquesService CaracteristiquesService { get; set; }

        private ICaracteristiqueListesService CaracteristiqueListesService { get; set; }

        private IConfigurationApplicationService ConfigurationApplicationService { get; set; }

        private IPatrimoineNotationService PatrimoineNotationService { get; set; }
        private IInterfaceeDalrozoV6Service InterfaceeDalrozoV6Service { get; set; }

        /// <summary>
        /// Get-only, so it can be set only in the constructor, where it takes the logger exposed by
        /// the log manager.
        /// </summary>
        private ILog Log { get; }
        /// <summary>
        /// Retourne les patrimoines actifs
        /// </summary>
        /// <returns>Queryable des patrimoines actfis</returns>
        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif()
        {
            // Drops archived rows and eagerly loads Affectations, so each entity's assignments
            // come back in the same query rather than on later access.
            return Set().Where(PatrimoineActifFilter<Models.Patrimoine.Patrimoine>())
                .Include(pa => pa.Affectations);
        }

        /// <summary>
        /// Retourne l'expression de filtre permettant de restreindre la liste des patrimoines actifs, c-a-d ceux dont la propriété archivage vaut false
        /// </summary>
        /// <typeparam name="T">Type du patrimoine, sous classe de <see cref="Models.Patrimoine.Patrimoine"/></typeparam>
        /// <returns>L'expression de filtre</returns>
        private Expression<Func<T, bool>> PatrimoineActifFilter<T>() where T : Models.Patrimoine.Patrimoine
        {
            var parameter = Expression.Parameter(typeof(T), "p");
            // The getter comes from the base Patrimoine type rather than T, so one predicate
            // serves any subtype: for T = Equipement it becomes p => !p.Archivage on the inherited
            // property.
            var property = Expression.Property(parameter, typeof(Models.Patrimoine.Patrimoine).GetProperty("Archivage").GetGetMethod());
            var lambda = Expression.Lambda<Func<T, bool>>(Expression.Not(property), parameter);

            return lambda;
        }

        public IQueryable<Models.Patrimoine.Patrimoine> GetByCodeSIG(string codeSIG)
        {
            // Blank or whitespace input yields an in-memory empty queryable, so no database query
            // is sent, yet callers can still compose on the result.
            if (String.IsNullOrWhiteSpace(codeSIG))
            {
                return Enumerable.Empty<Models.Patrimoine.Patrimoine>().AsQueryable();
            }

            // The equipment set is used as a queryable of Equipement so the Equipement-typed
            // active filter applies. Only the Batiment, EspaceVert and Voirie subtypes are kept,
            // and the result is cast back to Patrimoine so it can be united with the declarative
            // elements below.
            var qEquipement = Set<Models.Patrimoine.PatrimoineEquipement>().Where<Equipement>(PatrimoineActifFilter<Equipement>())
                .Where(a => a is Models.Patrimoine.Batiment || a is Models.Patrimoine.EspaceVert || a is Models.Patrimoine.Voirie)
                .Where(eq => eq.Caracteristiques.Any(eqC => eqC.Caracteristique.ModeleCaracteristiqueId == 7 && eqC.ValeurTexte.Equals(codeSIG)))
                .Cast<Models.Patrimoine.Patrimoine>();

            var qElementPatrimoine = Set<ElementDeclaratifPatrimoine>().Where(PatrimoineActifFilter<ElementDeclaratifPatrimoine>())
                .Where(e => e.Caracteristiques.Any(eqC => eqC.Caracteristique.ModeleCaracteristiqueId == 7 && eqC.ValeurTexte.Equals(codeSIG)));

            // Union is part of the query rather than run in memory, and it removes any row present
            // in both halves.
            var patrimoine = qEquipement.Union(qElementPatrimoine);

            return patrimoine;
        }

        public IQueryable<Models.Patrimoine.PatrimoineEquipement> GetEquipementByCodeSIGAsNoTracking(string codeSIG)
        {
            if (String.IsNullOrWhiteSpace(codeSIG))
            {
                return Enumerable.Empty<Models.Patrimoine.PatrimoineEquipement>().AsQueryable();
            }

            // AsNoTracking returns entities the context does not track, so changes to them are not
            // saved by the context. Unlike GetByCodeSIG, no active or subtype filter is applied
            // here, so archived equipment of any subtype can match. The Include calls load the
            // four navigation collections in the same query.
            var patrimoine = Set<Models.Patrimoine.PatrimoineEquipement>().AsNoTracking()
                .Include(x => x.Affectations)
                .Include(x => x.BonsRoleTiers)
                .Include(x => x.Adresses)
                .Include(x => x.Classifications)
                .Where(eq => eq.Caracteristiques.Any(eqC => eqC.Caracteristique.ModeleCaracteristiqueId == 7 && eqC.ValeurTexte.Equals(codeSIG)));

            return patrimoine;
        }

        public IQueryable<Models.Patrimoine.PatrimoineEquipement> GetEquipementByCodeSIG(string codeSIG)
        {
            if (String.IsNullOrWhiteSpace(codeSIG))
            {
                return Enumerable.Empty<Models.Patrimoine.PatrimoineEquipement>().AsQueryable();
            }

            // Same query as GetEquipementByCodeSIGAsNoTracking, but the entities are tracked, so
            // edits made to them can be saved through the context.
            var patrimoine = Set<Models.Patrimoine.PatrimoineEquipement>()
                .Include(x => x.Affectations)
                .Include(x => x.BonsRoleTiers)
                .Include(x => x.Adresses)
                .Include(x => x.Classifications)
                .Where(eq => eq.Caracteristiques.Any(eqC => eqC.Caracteristique.ModeleCaracteristiqueId == 7 && eqC.ValeurTexte.Equals(codeSIG)));

            return patrimoine;
        }

        /// <summary>
        /// Retourne les patrimoines actifs en fonction du type
        /// </summary>
        /// <returns>Queryable des patrimoines actifs</returns>
        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif(TypePatrimoine? type)
        {
            {
                // Starts from the non-archived set with Affectations included; a null type leaves
                // it unfiltered by kind.
                IQueryable<Models.Patrimoine.Patrimoine> patrimoines = GetPatrimoineActif();

                if (type.HasValue)
                {
                    patrimoines = patrimoines.Where(TypePatrimoineFilter<Models.Patrimoine.Patrimoine>(type.Value));
                }

                return patrimoines;
            }
        }

        /// <summary>
        /// Retourne l'expression de filtre pour restreindre les patrimoines sur un type
        /// </summary>
        /// <param name="type">Le type de patrimoine</param>
        /// <returns>L'expression de filtre</returns>
        private Expression<Func<T, bool>> TypePatrimoineFilter<T>(TypePatrimoine type) where T : Models.Patrimoine.Patrimoine
        {
            // The enum value is read as a bitmask, with each tested bit selecting one subtype: 1
            // Batiment, 2 EspaceVert, 4 Voirie, 8 Vehicule, 16 ElementDeclaratifPatrimoine, 512
            // Site.
            var typePatrimoine = (int)type;

            var parameter = Expression.Parameter(typeof(T), "pa");

            #region Type de patrimoine

            var tpb = Expression.Constant(typePatrimoine, typeof(int));

            // Each block below builds (type & bit) != 0 && pa is Subtype; the bit test uses
            // constants only, so it is known before any row is read.
            var ms = Expression.Constant(1, typeof(int));
            var mise = Expression.And(tpb, ms);
            var ezero = Expression.Equal(mise, Expression.Constant(0));
            var ebool = Expression.TypeIs(parameter, typeof(Models.Patrimoine.Batiment));
            var ea = Expression.AndAlso(Expression.Not(ezero), ebool);

            var ev = Expression.Constant(2, typeof(int));
            var mvse = Expression.And(tpb, ev);
            var bzero = Expression.Equal(mvse, Expression.Constant(0));
            var bbool = Expression.TypeIs(parameter, typeof(Models.Patrimoine.EspaceVert));
            var ba = Expression.AndAlso(Expression.Not(bzero), bbool);

            var vs = Expression.Constant(4, typeof(int));
            var mvs = Expression.And(tpb, vs);
            var vzero = Expression.Equal(mvs, Expression.Constant(0));
            var vbool = Expression.TypeIs(parameter, typeof(Models.Patrimoine.Voirie));
            var va = Expression.AndAlso(Expression.Not(vzero), vbool);

            var vehics = Expression.Constant(8, typeof(int));
            var vehiSE = Expression.And(tpb, vehics);
            var vehizero = Expression.Equal(vehiSE, Expression.Constant(0));
            var vehibool = Expression.TypeIs(parameter, typeof(Models.ParcAuto.Vehicule));
            var vehia = Expression.AndAlso(Expression.Not(vehizero), vehibool);

            var eds = Expression.Constant(16, typeof(int));
            var eDSE = Expression.And(tpb, eds);
            var eDszero = Expression.Equal(eDSE, Expression.Constant(0));
            var eDsbool = Expression.TypeIs(parameter, typeof(Models.Patrimoine.ElementDeclaratifPatrimoine));
            var eDsa = Expression.AndAlso(Expression.Not(eDszero), eDsbool);

            // Bits 32 through 256 are never tested, so setting only those selects nothing.
            var sts = Expression.Constant(512, typeof(int));
            var stse = Expression.And(tpb, sts);
            var stszero = Expression.Equal(stse, Expression.Constant(0));
            var stsbool = Expression.TypeIs(parameter, typeof(Site));
            var stsa = Expression.AndAlso(Expression.Not(stszero), stsbool);

            // ORs the six branches. With type value 5 (bits 1 and 4), only Batiment and Voirie
            // rows pass; a value with none of the tested bits, such as 0, matches no row.
            var result = Expression.OrElse(ea, Expression.OrElse(ba, Expression.OrElse(va, Expression.OrElse(vehia, Expression.OrElse(eDsa, stsa)))));

            var lambda = Expression.Lambda<Func<T, bool>>(result, parameter);

            #endregion Type de patrimoine
            return lambda;
        }

        /// <summary>
        /// Retourne les patrimoines actifs en fonction du type, restreints à ceux ayant au moins une affectation en cours.
        /// </summary>
        /// <returns>Queryable des patrimoines actifs</returns>
        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoines(TypePatrimoine? type = null)
        {
            var currentDate = GetCurrentDateTime();

            // Active rows, optionally narrowed by type, are then kept only if at least one
            // assignment is still open, so a patrimoine with no assignments at all is dropped.
            IQueryable<Models.Patrimoine.Patrimoine> patrimoines = GetPatrimoineActif(type);
            patrimoines = patrimoines.Where(CurrentAffectationFilter<Models.Patrimoine.Patrimoine>());
            return patrimoines;
        }

        private Expression<Func<T, bool>> CurrentAffectationFilter<T>() where T : Models.Patrimoine.Patrimoine
        {
            // Read once when the expression is built and embedded as a constant, so the cut-off is
            // the moment the filter was created, not when the query is enumerated.
            var currentDate = GetCurrentDateTime();

            var parameter = Expression.Parameter(typeof(T), "pa");

            // Reflection picks Enumerable.Any with the predicate overload (collection plus Func
            // returning bool), not the parameterless one. Single throws unless exactly one method
            // matches. The method is then closed over PatrimoineAffectation so it can run on the
            // Affectations collection.
            var caMethod = Enumerable.Single(typeof(Enumerable).GetMethods(), m => m.Name == "Any" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == typeof(bool) && Enumerable.SequenceEqual(Enumerable.Select(m.GetParameters(), p => p.ParameterType), new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)) })).MakeGenericMethod(typeof(PatrimoineAffectation));
            #region Affectation

            var afLambdaParameter = Expression.Parameter(typeof(PatrimoineAffectation), "paf");

            // Builds paf => paf.DateFin == null || paf.DateFin > currentDate. The constant is
            // converted to DateTime? because both sides of the comparison must share the nullable
            // type. Example: an assignment whose DateFin is one day before currentDate fails,
            // while one with DateFin null passes.
            var afLambda = Expression.Lambda<Func<PatrimoineAffectation, bool>>(
                Expression.OrElse(
                    Expression.Equal(Expression.Property(afLambdaParameter, typeof(PatrimoineAffectation).GetProperty("DateFin").GetGetMethod()), Expression.Constant(default(DateTime?), typeof(DateTime?))),
                    Expression.GreaterThan(Expression.Property(afLambdaParameter, typeof(PatrimoineAffectation).GetProperty("DateFin").GetGetMethod()), Expression.Convert(Expression.Constant(currentDate), typeof(DateTime?)))),
                    afLambdaParameter);

            #endregion Affectation

            #region Equipement

            // Builds pa => pa.Affectations.Any(afLambda); Expression.Call throws if the
            // Affectations property cannot be passed as a sequence of PatrimoineAffectation.
            var peLambda = Expression.Lambda<Func<T, bool>>(
            Expression.Call(null,
        caMethod,
        Expression.Property(parameter, typeof(Models.Patrimoine.Patrimoine).GetProperty("Affectations").GetGetMethod()),
        afLambda
        ), parameter);

            #endregion Equipement
            return peLambda;
        }
    }
}
