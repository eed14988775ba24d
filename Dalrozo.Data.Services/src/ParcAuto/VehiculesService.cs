/*
 * Works out which vehicles the connected user may see by applying up to four kinds of restrictive
 * assignments: collectivity roles, asset types (optionally per collectivity), asset lists and
 * managing-service roles. GetVehicules and GetVehiculesIds express the collectivity, list and
 * service restrictions as joins in a database query. They then enumerate that query to drop
 * vehicles that fail the per-collectivity type rule. GetById and GetVehiculesForDalrozoDb instead
 * load vehicles and clear their Autorise and Affiche flags through SetAutorise. The latter
 * computes the restriction data once for the whole batch and also builds each vehicle's display
 * Text with SetText. Restriction data is fetched from the injected services on every call, not
 * kept in fields.
 */
using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using System.Linq;
using Dalrozo.Data.Models.Ressources;
using System.Linq.Expressions;
using System.Data.Entity;

namespace Dalrozo.Data.Services.ParcAuto
{
    /// <summary>
    /// Set(), Set&lt;T&gt;(), Context and GetCurrentDateTime used below are inherited members; none
    /// of them is declared in this class.
    /// </summary>
    public class VehiculesService : Service<Vehicule>, IVehiculesService
    {
        /// <summary>
        /// dbContext is handed to the base class and the seven services are kept in the properties
        /// below; none is null-checked here, so a null service only fails when a method first calls
        /// it.
        /// </summary>
        public VehiculesService(IDbContext dbContext, 
            IUtilisateurAffectationListePatrimoineService droitsRestrictifsListePatrimoineService,
            IUtilisateurAffectationTiersService droitsRestrictifsTiersService,
            IUtilisateurAffectationTypePatrimoineService droitsRestrictifsTypePatrimoineService,
            IUtilisateurAffectationNaturePatrimoineService droitsRestrictifsNaturePatrimoineService,
            IUtilisateursService utilisateursService,
            IConfigurationUtilisateurService configurationUtilisateurService,
            IConfigurationApplicationService configurationApplicationService)
            : base(dbContext)
        {
            DroitsRestrictifsListePatrimoineService = droitsRestrictifsListePatrimoineService;
            DroitsRestrictifsTiersService = droitsRestrictifsTiersService;
            DroitsRestrictifsTypePatrimoineService = droitsRestrictifsTypePatrimoineService;
            DroitsRestrictifsNaturePatrimoineService = droitsRestrictifsNaturePatrimoineService;
            UtilisateursService = utilisateursService;
            ConfigurationUtilisateurService = configurationUtilisateurService;
            ConfigurationApplicationService = configurationApplicationService;
        }

        /// <summary>
        /// The four affectation services report the connected user's restrictive rights; each
        /// HasAffectation check below switches a restriction on only when that service reports an
        /// assignment.
        /// </summary>
        private IUtilisateurAffectationListePatrimoineService DroitsRestrictifsListePatrimoineService { get; set; }
        private IUtilisateurAffectationTiersService DroitsRestrictifsTiersService { get; set; }
        private IUtilisateurAffectationTypePatrimoineService DroitsRestrictifsTypePatrimoineService { get; set; }
        private IUtilisateurAffectationNaturePatrimoineService DroitsRestrictifsNaturePatrimoineService { get; set; }
        /// <summary>
        /// Public, unlike the other dependencies; used here only to get the connected user's id for
        /// the display-mode setting.
        /// </summary>
        public IUtilisateursService UtilisateursService { get; private set; }
        /// <summary>
        /// Both configuration services feed SetText: the user setting chooses the display mode and
        /// the application setting is its fallback.
        /// </summary>
        private IConfigurationUtilisateurService ConfigurationUtilisateurService { get; set; }
        private IConfigurationApplicationService ConfigurationApplicationService { get; set; }

        /// <summary>
        /// Retourne un IQueryable des objets vehicule en prenant en compte les droits restrictifs / affectations sur l'utilisateur
        /// </summary>
        public IQueryable<Vehicule> GetVehicules(bool? utilitaire, bool eagerLoading = false)
        {        
            // Captured once so every date comparison in the query, including the one on open
            // affectations, uses the same instant.
            var currentDate = GetCurrentDateTime();

            // Droits restrictifs sur les collectivités
            IQueryable<Vehicule> q;
            // Collectivity restriction; when HasAffectation is false the query starts from all
            // vehicles instead of a join.
            if (DroitsRestrictifsTiersService.HasAffectation(Models.Ressources.RoleId.CollectiviteDAffectation))
            {
                // Keeps role rows tied to a vehicle and active at currentDate: started on or
                // before it and ending strictly after it, or open-ended, so a row whose DateDeFin
                // equals currentDate is already excluded. TiersId is the key selector handed to
                // GetAuthorizedQuery.
                var allBonsRolesTiers1 = DroitsRestrictifsTiersService.GetAuthorizedQuery(Models.Ressources.RoleId.CollectiviteDAffectation, Set<BonsRoleTiers>().Where(brt => brt.RoleId == Models.Ressources.RoleId.CollectiviteDAffectation && brt.PatrimoineId != null && brt.DateDeDebut <= currentDate && (brt.DateDeFin == null || brt.DateDeFin > currentDate)), l => l.TiersId);
                // Inner join on vehicle id: a vehicle with no matching row disappears, and one
                // with several matching rows comes out once per row.
                q = Set().Join(allBonsRolesTiers1, v => v.Id, brt => brt.PatrimoineId, (v, brt) => v);
            }
            else
            {
                q = Set();
            }
            // Droits restrictifs sur les types patrimoine
            List<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = DroitsRestrictifsTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine()
                .ToList();
            // An empty type list means no type restriction; a non-empty list without any Vehicule
            // entry forbids every vehicle.
            if (typesPatAuthorises != null && typesPatAuthorises.Count > 0)
            {
                if (typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule) == null)
                {
                    // Returning here skips all later filters and the per-vehicle pass.
                    q = q.Where(v => v.Id < -9999999); // Interdire tous les patrimoines
                    return q;
                }            
            }

            // Droits restrictifs sur les listes patrimoine
            if (DroitsRestrictifsListePatrimoineService.HasAffectation(TypeListePatrimoine.Vehicule))
            {
                // List restriction: keeps vehicles that appear as PatrimoineId in a line of an
                // allowed list, with ListePatrimoineId as the key given to GetAuthorizedQuery; a
                // vehicle in two allowed lists comes out twice.
                var lPatrimoine = DroitsRestrictifsListePatrimoineService.GetAuthorizedQuery(TypeListePatrimoine.Vehicule, Set<ListePatrimoineLigne>(), l => l.ListePatrimoineId);
                q = q.Join(lPatrimoine, v => v.Id, lv => lv.PatrimoineId, (v, lv) => v);
            }

            //Droits restrictifs sur les services gestionnaires
            if (DroitsRestrictifsTiersService.HasAffectation(Models.Ressources.RoleId.Service))
            {
                // Managing-service restriction, built like the collectivity one but for the
                // Service role and chained onto q, so a vehicle must pass every restriction that
                // is switched on.
                var allBonsRolesTiers2 = DroitsRestrictifsTiersService.GetAuthorizedQuery(RoleId.Service, Set<BonsRoleTiers>().Where(brt => brt.RoleId == Models.Ressources.RoleId.Service && brt.PatrimoineId != null && brt.DateDeDebut <= currentDate && (brt.DateDeFin == null || brt.DateDeFin > currentDate)), l => l.TiersId);
                q = q.Join(allBonsRolesTiers2, v => v.Id, brt => brt.PatrimoineId, (v, brt) => v);
            }
            // Drops archived vehicles and those with no affectation still open at currentDate; a
            // vehicle with no affectations at all fails Any and is dropped.
            q = q.Where(v => v.Archivage == false && v.Affectations.Any(paf => paf.DateFin == null || paf.DateFin > currentDate));

            if (utilitaire != null)
            {
                // Converted outside the lambda so the query compares against a constant: true
                // becomes 1 and false becomes 0, matching the numeric UtilitaireShort.
                var utilitaireShort = Convert.ToInt16(utilitaire);
                q = q.Where(v => v.UtilitaireShort == utilitaireShort);
            }

            if (eagerLoading)
            {
                // Include only shapes what is loaded with each vehicle; it adds no filter.
                q = q.Include(v => v.Affectations).Include(v => v.Caracteristiques);
            }

            // Ids rejected by the per-collectivity type rule; it stays empty when the user has no
            // type assignments, and the final filter then excludes nothing.
            List<int> listVehNonAutorises = new List<int>();

            if (typesPatAuthorises != null && typesPatAuthorises.Count > 0)
            {
                // Enumerating here runs the query against the database now, with BonsRoleTiers
                // loaded for each vehicle, even though the method returns a query; the caller's
                // enumeration runs it again.
                foreach (Vehicule veh in q.Include(v => v.BonsRoleTiers))
                {
                    if (typesPatAuthorises != null && typesPatAuthorises.Count > 0)
                    {
                        if (typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule) != null)
                        {
                            // A Vehicule entry with SansCollectivite false and no CollectiviteId
                            // allows every collectivity, so when one exists no vehicle is checked
                            // further.
                            if (!typesPatAuthorises.Where(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && !ua.SansCollectivite && !ua.CollectiviteId.HasValue).Any())
                            {
                                // Skips ids already rejected, since the joins can yield the same
                                // vehicle more than once.
                                if (!listVehNonAutorises.Contains(veh.Id))
                                {
                                    // A vehicle is kept if some Vehicule entry names its
                                    // collectivity's TiersId, or is SansCollectivite while the
                                    // vehicle has no collectivity. Example: with entries
                                    // {CollectiviteId 5} and {SansCollectivite}, a vehicle in
                                    // collectivity 5 or in none is kept, and one in collectivity 7
                                    // is rejected.
                                    if (typesPatAuthorises.FirstOrDefault(ta => ta.TypePatrimoine == TypePatrimoine.Vehicule && ((!ta.SansCollectivite && ta.CollectiviteId != null && veh.CollectiviteDAffectation != null && ta.CollectiviteId == veh.CollectiviteDAffectation.TiersId) || (ta.SansCollectivite && veh.CollectiviteDAffectation == null))) == null)
                                    {
                                        listVehNonAutorises.Add(veh.Id);
                                    }
                                }                                
                            }                            
                        }
                    }
                }
            }

            // The rejected ids become a Contains filter on the returned query, so the rejection is
            // applied again each time the caller runs it.
            q = q.Where(v => !listVehNonAutorises.Contains(v.Id));
            return q;
        }

        /// <summary>
        /// Same filtering as GetVehicules without the eager-loading option, materialized as a list
        /// of ids; context settings are changed for the duration of the call.
        /// </summary>
        public IEnumerable<int> GetVehiculesIds(bool? utilitaire = null)
        {
            try
            {
                // Lazy loading and proxy creation are switched off and the command timeout set to
                // 300 while the queries run; the finally block sets them back.
                Context.LazyLoadingEnabled = false;
                Context.ProxyCreationEnabled = false;
                Context.CommandTimeout = 300;

                var currentDate = GetCurrentDateTime();
                // Droits restrictifs sur les collectivités
                IQueryable<Vehicule> q;
                // From here to the utilitaire filter the query is built exactly as in
                // GetVehicules, so a change to one rule has to be made in both methods.
                if (DroitsRestrictifsTiersService.HasAffectation(Models.Ressources.RoleId.CollectiviteDAffectation))
                {
                    var allBonsRolesTiers1 = DroitsRestrictifsTiersService.GetAuthorizedQuery(Models.Ressources.RoleId.CollectiviteDAffectation, Set<BonsRoleTiers>().Where(brt => brt.RoleId == Models.Ressources.RoleId.CollectiviteDAffectation && brt.PatrimoineId != null && brt.DateDeDebut <= currentDate && (brt.DateDeFin == null || brt.DateDeFin > currentDate)), l => l.TiersId);
                    q = Set().Join(allBonsRolesTiers1, v => v.Id, brt => brt.PatrimoineId, (v, brt) => v);
                }
                else
                {
                    q = Set();
                }
                // Droits restrictifs sur les types patrimoine
                List<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = DroitsRestrictifsTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine()
                    .ToList();
                if (typesPatAuthorises != null && typesPatAuthorises.Count > 0)
                {
                    if (typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule) == null)
                    {
                        q = q.Where(v => v.Id < -9999999); // Interdire tous les patrimoines
                        // Runs the forbidding query and returns its ids; the finally block still
                        // restores the context settings.
                        return q.Select(v => v.Id).ToList();
                    }
                }

                // Droits restrictifs sur les listes patrimoine
                if (DroitsRestrictifsListePatrimoineService.HasAffectation(TypeListePatrimoine.Vehicule))
                {
                    var lPatrimoine = DroitsRestrictifsListePatrimoineService.GetAuthorizedQuery(TypeListePatrimoine.Vehicule, Set<ListePatrimoineLigne>(), l => l.ListePatrimoineId);
                    q = q.Join(lPatrimoine, v => v.Id, lv => lv.PatrimoineId, (v, lv) => v);
                }

                //Droits restrictifs sur les services gestionnaires
                if (DroitsRestrictifsTiersService.HasAffectation(Models.Ressources.RoleId.Service))
                {
                    var allBonsRolesTiers2 = DroitsRestrictifsTiersService.GetAuthorizedQuery(RoleId.Service, Set<BonsRoleTiers>().Where(brt => brt.RoleId == Models.Ressources.RoleId.Service && brt.PatrimoineId != null && brt.DateDeDebut <= currentDate && (brt.DateDeFin == null || brt.DateDeFin > currentDate)), l => l.TiersId);
                    q = q.Join(allBonsRolesTiers2, v => v.Id, brt => brt.PatrimoineId, (v, brt) => v);
                }
                q = q.Where(v => v.Archivage == false && v.Affectations.Any(paf => paf.DateFin == null || paf.DateFin > currentDate));
                if (utilitaire != null)
                {
                    var utilitaireShort = Convert.ToInt16(utilitaire);
                    q = q.Where(v => v.UtilitaireShort == utilitaireShort);
                }

                List<int> listVehNonAutorises = new List<int>();

                if (typesPatAuthorises != null && typesPatAuthorises.Count > 0)
                {
                    // Unlike GetVehicules, the Include is assigned back to q, so the final id
                    // query is built on top of it as well.
                    q = q.Include(v => v.BonsRoleTiers);
                    // This enumeration runs the query once to read each vehicle; the ids are
                    // fetched by a second query at the end.
                    foreach (Vehicule veh in q)
                    {
                        if (typesPatAuthorises != null && typesPatAuthorises.Count > 0)
                        {
                            if (typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule) != null)
                            {
                                if (!typesPatAuthorises.Where(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && !ua.SansCollectivite && !ua.CollectiviteId.HasValue).Any())
                                {
                                    // Same keep rule as in GetVehicules; without the
                                    // already-rejected check, a vehicle repeated by the joins can
                                    // be added twice, which leaves the Contains filter unchanged.
                                    if (typesPatAuthorises.FirstOrDefault(ta =>
                                            ta.TypePatrimoine == TypePatrimoine.Vehicule && ((!ta.SansCollectivite && ta.CollectiviteId != null && veh.CollectiviteDAffectation != null && ta.CollectiviteId == veh.CollectiviteDAffectation.TiersId) || (ta.SansCollectivite && veh.CollectiviteDAffectation == null))) ==
                                        null)
                                    {
                                        listVehNonAutorises.Add(veh.Id);
                                    }
                                   
                                }
                            }
                        }
                        
                    }
                }
         

                q = q.Where(v => !listVehNonAutorises.Contains(v.Id));
                // ToList runs the id query, with the rejected ids as a Contains filter, inside the
                // try, before the settings are restored.
                return q.Select(v => v.Id).ToList();
            }
			catch (Exception e)
			{
                throw e;
			}
            finally
			{
                // Sets fixed values (lazy loading and proxies on, timeout null) regardless of what
                // they were before the call.
                Context.LazyLoadingEnabled = true;
                Context.ProxyCreationEnabled = true;
                Context.CommandTimeout = null;
            }
        }        

        /// <summary>
        /// The result is null when the id is unknown; SetAutorise is then skipped.
        /// </summary>
        public override Vehicule GetById(int id)
        {
            // Loads BonsRoleTiers with the vehicle in the same query; SingleOrDefault throws if
            // more than one vehicle has this id.
            var vehicule = Set().Include(v => v.BonsRoleTiers).SingleOrDefault(e => e.Id == id);
            if (vehicule != null)
                SetAutorise(vehicule);
            return vehicule;
        }        

        /// <summary>
        /// Applies the four restrictions in memory to one loaded vehicle. Each stage runs only
        /// while Autorise is still true, and a failing stage sets both Autorise and Affiche to
        /// false, so a vehicle already not authorised is left unchanged. Unlike GetVehicules, the
        /// collectivity and service stages compare against GetUtilisateurAffectationsTiers rather
        /// than dated role rows. Each stage calls the services again, so checking many vehicles
        /// this way repeats those calls.
        /// </summary>
        public void SetAutorise(Vehicule veh)
        {
            //Droits restrictifs sur les collectivités
            if (veh.Autorise)
            {
                if (DroitsRestrictifsTiersService.HasAffectation(RoleId.CollectiviteDAffectation))
                {
                    var date = GetCurrentDateTime();
                    var listeBonsRoleTiersCollectivite = DroitsRestrictifsTiersService.GetUtilisateurAffectationsTiers(RoleId.CollectiviteDAffectation)
                        .Where(brt => brt.RoleId == RoleId.CollectiviteDAffectation)
                        .Select(ua => ua.TiersId);
                    // A vehicle without a collectivity fails when this restriction is on;
                    // otherwise its TiersId must be among the allowed ones, and it is read with
                    // .Value, so a null TiersId throws InvalidOperationException.
                    if (veh.CollectiviteDAffectation == null)
                    {
                        veh.Autorise = veh.Affiche = false;
                    }
                    else if (!listeBonsRoleTiersCollectivite.Contains(veh.CollectiviteDAffectation.TiersId.Value))
                    {
                        veh.Autorise = veh.Affiche = false;
                    }
                }
            }

            // Droits restrictifs sur les types patrimoine
            List<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = DroitsRestrictifsTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine()
                .ToList();
            // Same rule as the per-vehicle pass in GetVehicules, plus the case that method settles
            // by returning early: a non-empty list with no Vehicule entry denies the vehicle.
            if (veh.Autorise && typesPatAuthorises != null && typesPatAuthorises.Count > 0)
            {
                if (typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule) != null)
                {
                    if (!typesPatAuthorises.Where(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && !ua.SansCollectivite && !ua.CollectiviteId.HasValue).Any())
                    {
                        // No collectivity: allowed only by a SansCollectivite entry. With a
                        // collectivity: allowed only by an entry naming its TiersId.
                        if (veh.CollectiviteDAffectation == null && typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && ua.SansCollectivite) == null)
                        {
                            veh.Autorise = veh.Affiche = false;
                        }
                        else if (veh.CollectiviteDAffectation != null && typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && !ua.SansCollectivite && ua.CollectiviteId != null && ua.CollectiviteId == veh.CollectiviteDAffectation.TiersId) == null)
                        {
                            veh.Autorise = veh.Affiche = false;
                        }
                    }
                }
                else
                {
                    veh.Autorise = veh.Affiche = false;
                }
            }

            //Droits restrictifs sur les listes patrimoine
            if (veh.Autorise)
            {
                if (DroitsRestrictifsListePatrimoineService.HasAffectation(TypeListePatrimoine.Vehicule))
                {
                    var lpIds = DroitsRestrictifsListePatrimoineService.GetUtilisateurAffectationsListePatrimoine(TypeListePatrimoine.Vehicule)
                        .Select(ua => ua.ListePatrimoineId)
                        .ToList();
                    // One query checks whether any line of the user's allowed lists points at this
                    // vehicle; an empty lpIds matches no line, so the vehicle is denied.
                    if (!Set<ListePatrimoineLigne>().Where(lpl => lpIds.Contains(lpl.ListePatrimoineId)).Select(lpl => lpl.PatrimoineId).Contains(veh.Id))
                    {
                        veh.Autorise = veh.Affiche = false;
                    }
                }
            }

            //Droits restrictifs sur les services gestionnaires
            if (veh.Autorise)
            {
                if (DroitsRestrictifsTiersService.HasAffectation(RoleId.Service))
                {
                    var date = GetCurrentDateTime();
                    var listeBonsRoleTiersService = DroitsRestrictifsTiersService.GetUtilisateurAffectationsTiers(RoleId.Service)
                       .Where(brt => brt.RoleId == RoleId.Service)
                       .Select(ua => ua.TiersId);
                    // Same check as the collectivity stage, applied to ServiceDAffectation, with
                    // TiersId again read through .Value.
                    if (veh.ServiceDAffectation == null)
                    {
                        veh.Autorise = veh.Affiche = false;
                    }
                    else if (!listeBonsRoleTiersService.Contains(veh.ServiceDAffectation.TiersId.Value))
                    {
                        veh.Autorise = veh.Affiche = false;
                    }
                }
            }
        }
        /// <summary>
        /// Same four stages as the public SetAutorise, but fed with restriction data the caller
        /// computed once, so a batch of vehicles is checked without further service or database
        /// calls. Each list is only read when its matching flag is true.
        /// </summary>
        private void SetAutorise(Vehicule veh, bool hasRestrictionCollectivite, List<int> listeBonsRoleTiersCollectivite, List<UtilisateurAffectationTypePatrimoine> typesPatAuthorises, bool hasRestrictionListePat, List<int> lplPatIds, bool hasRestrictionService, List<int> listeBonsRoleTiersService)
        {            
            if (veh.Autorise & hasRestrictionCollectivite)
            {
                if (veh.CollectiviteDAffectation == null)
                {
                    veh.Autorise = veh.Affiche = false;
                }
                else if (!listeBonsRoleTiersCollectivite.Contains(veh.CollectiviteDAffectation.TiersId.Value))
                {
                    veh.Autorise = veh.Affiche = false;
                }
            }


            if (veh.Autorise && typesPatAuthorises != null && typesPatAuthorises.Count > 0)
            {
                if (typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule) != null)
                {
                    if (!typesPatAuthorises.Where(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && !ua.SansCollectivite && !ua.CollectiviteId.HasValue).Any())
                    {
                        if (veh.CollectiviteDAffectation == null && typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && ua.SansCollectivite) == null)
                        {
                            veh.Autorise = veh.Affiche = false;
                        }
                        else if (veh.CollectiviteDAffectation != null && typesPatAuthorises.FirstOrDefault(ua => ua.TypePatrimoine == TypePatrimoine.Vehicule && !ua.SansCollectivite && ua.CollectiviteId != null && ua.CollectiviteId == veh.CollectiviteDAffectation.TiersId) == null)
                        {
                            veh.Autorise = veh.Affiche = false;
                        }
                    }
                }
                else
                {
                    veh.Autorise = veh.Affiche = false;
                }
            }


            // lplPatIds holds every PatrimoineId in the user's allowed lists, so membership here
            // gives the same answer as the per-vehicle query of the public overload.
            if (veh.Autorise & hasRestrictionListePat)
            {
                if (!lplPatIds.Contains(veh.Id))
                {
                    veh.Autorise = veh.Affiche = false;
                }
            }

            if (veh.Autorise & hasRestrictionService)
            {
                if (veh.ServiceDAffectation == null)
                {
                    veh.Autorise = veh.Affiche = false;
                }
                else if (!listeBonsRoleTiersService.Contains(veh.ServiceDAffectation.TiersId.Value))
                {
                    veh.Autorise = veh.Affiche = false;
                }
            }
        }



        /// <summary>
        /// Loads the requested vehicles with their affectations, parent assets, role rows and
        /// nature, then sets each one's authorisation flags and display text for the connected
        /// user.
        /// </summary>
        public List<Vehicule> GetVehiculesForDalrozoDb(List<int> vehIds)
        {
            Context.Initialize(false);
            // vehIds is a List, so this is Enumerable.Join: the whole vehicle query, with its
            // includes, is read from the database and matched to the ids in memory. Results follow
            // the order of vehIds, an id given twice yields the vehicle twice and unknown ids
            // yield nothing. AsNoTracking means the flag and Text changes below are not tracked by
            // the context.
            var listeVeh = vehIds.Join(Set<Vehicule>().Include(x => x.Affectations).Include(x => x.Affectations.Select(y => y.PatrimoinePere)).Include(x => x.BonsRoleTiers).Include(x => x.NaturePatrimoine).AsNoTracking(),
                IDS => IDS, VEHS => VEHS.Id, (IDS, VEHS) => VEHS).ToList();
            var currentDate = GetCurrentDateTime();
            // Droits restrictifs sur les collectivités
            var hasDroitsRestrictifCollectivite = DroitsRestrictifsTiersService.HasAffectation(RoleId.CollectiviteDAffectation);
            // Every restriction input is fetched once up front, even for restrictions the user
            // does not have, and is then passed to the private SetAutorise for each vehicle.
            var listeBonsRoleTiersCollectivite = DroitsRestrictifsTiersService.GetUtilisateurAffectationsTiers(RoleId.CollectiviteDAffectation)
                       .Where(brt => brt.RoleId == RoleId.CollectiviteDAffectation)
                       .Select(ua => ua.TiersId).ToList();
            // Droits restrictifs sur les types patrimoine
            List<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = DroitsRestrictifsTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine()
                .ToList();
            //Droits restrictifs sur les listes patrimoine
            var hasDroitsRestrictifListe = DroitsRestrictifsListePatrimoineService.HasAffectation(TypeListePatrimoine.Vehicule);
            var lpIds = DroitsRestrictifsListePatrimoineService.GetUtilisateurAffectationsListePatrimoine(TypeListePatrimoine.Vehicule)
                       .Select(ua => ua.ListePatrimoineId)
                       .ToList();
            // Resolved to vehicle ids in one query; an empty lpIds gives an empty list.
            var lplPatIds = Set<ListePatrimoineLigne>().Where(lpl => lpIds.Contains(lpl.ListePatrimoineId)).Select(lpl => lpl.PatrimoineId).ToList();
            //Droits restrictifs sur les services gestionnaires
            var hasDroitsRestrictifService = DroitsRestrictifsTiersService.HasAffectation(RoleId.Service);
            var listeBonsRoleTiersService = DroitsRestrictifsTiersService.GetUtilisateurAffectationsTiers(RoleId.Service)
                       .Where(brt => brt.RoleId == RoleId.Service)
                       .Select(ua => ua.TiersId).ToList();
            // Affichage véhicule version longue, courte, ou semi-courte
            var userId = UtilisateursService.GetConnectedUserId();
            // The user's display mode is read once and applied to every vehicle by SetText.
            var modeAffichageVehicule = ConfigurationUtilisateurService.GetValue<ModeAffichageVehicule>(Models.Configuration.ParametreConfigUtilisateur.ModeAffichageVehicule, userId);
            foreach (var veh in listeVeh)
            {
                // SetText runs for every vehicle, whether or not SetAutorise has just denied it.
                SetAutorise(veh, hasDroitsRestrictifCollectivite, listeBonsRoleTiersCollectivite, typesPatAuthorises, hasDroitsRestrictifListe, lplPatIds, hasDroitsRestrictifService, listeBonsRoleTiersService);
                SetText(veh, modeAffichageVehicule);
            }

            return listeVeh;
        }

        /// <summary>
        /// Builds Text from Libelle and the two patrimony numbers, in an order set by the mode,
        /// leaving out blank parts.
        /// </summary>
        private void SetText(Models.Patrimoine.Patrimoine entity, ModeAffichageVehicule modeAffichageVehicule)
        {
            if (modeAffichageVehicule == ModeAffichageVehicule.ConfigApplication)
            {
                // The ConfigApplication mode falls back to the application-wide setting. If that setting is
                // also ConfigApplication, the switch uses its default case: Num1, Libelle, Num2.
                modeAffichageVehicule = ConfigurationApplicationService.GetValue<ModeAffichageVehicule>(Models.Configuration.ParametreConfigApplication.ModeAffichageVehiculeParDefault);
            }

            string part1, part2, part3;
            // Each case only reorders the same three fields into part1, part2 and part3.
            switch (modeAffichageVehicule)
            {
                case ModeAffichageVehicule.LibelleImmatriculationCodeParc:
                    part1 = entity.Libelle;
                    part2 = entity.NumeroPatrimoine2;
                    part3 = entity.NumeroPatrimoine1;
                    break;
                case ModeAffichageVehicule.CodeParcImmatriculationLibelle:
                    part1 = entity.NumeroPatrimoine1;
                    part2 = entity.NumeroPatrimoine2;
                    part3 = entity.Libelle;
                    break;
                case ModeAffichageVehicule.ImmatriculationLibelleCodeParc:
                    part1 = entity.NumeroPatrimoine2;
                    part2 = entity.Libelle;
                    part3 = entity.NumeroPatrimoine1;
                    break;
                default:
                    part1 = entity.NumeroPatrimoine1;
                    part2 = entity.Libelle;
                    part3 = entity.NumeroPatrimoine2;
                    break;
            }

            // part2 is joined with " - ", part3 goes in parentheses, and blank parts are dropped.
            // Example with part1 "Van", part2 "042", part3 "XY-1": all set gives "Van - 042
            // (XY-1)"; part2 blank gives "Van (XY-1)"; part3 blank gives "Van - 042"; only part3
            // set gives "XY-1"; all blank returns part1.
            entity.Text = string.IsNullOrWhiteSpace(part2) ? string.IsNullOrWhiteSpace(part3) ? part1 : string.IsNullOrWhiteSpace(part1) ? part3 : $"{part1} ({part3})" :
                string.IsNullOrWhiteSpace(part3) ? string.IsNullOrWhiteSpace(part1) ? part2 : $"{part1} - {part2}" : $"{part1} - {part2} ({part3})";
        }
    }
}
