/*
 * Reads reference data through two Entity Framework contexts and copies collectivities from one
 * into the other. The Get...Dalrozo methods query this.Set<T>() and materialise each result with
 * ToList, some with Include paths so affectations and their tiers arrive in the same query.
 * LoadTiersData fills CollectivitesQUARITO, ServicesQUARITO and AgentsQUARITO according to the
 * m_doOrganigramme and m_doAgent flags. UpdateOrCreateCollectivitesDalrozo then walks
 * CollectivitesQUARITO, so LoadTiersData must have filled it first, and it matches each entry
 * against CollectivitesDALROZO, which must already hold the existing collectivities.
 */
namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using Dalrozo.Data.Models.Interfaces.QUARITO;
    using Dalrozo.Data.Models.Ressources;
    using Dalrozo.Data.QUARITO;
    using log4net;

    public partial class QUARITOService : Dalrozo.Data.Services.Service, ITPMService
    {
        #region DALROZO
        public ICollection<Service> GetServicesDalrozo()
        {
            // Both Include paths eagerly load each affectation's Tiers and TiersPere; the Type
            // test keeps only rows whose Type is Service.
            return this.Set<Service>()
                .Include<Service, IEnumerable<Tiers>>(s => s.Affectations.Select(t => t.Tiers))
                .Include<Service, IEnumerable<Tiers>>(s => s.Affectations.Select(t => t.TiersPere))
                .Where(t => t.Type == TypeTiers.Service)
                .ToList();
        }
        public ICollection<Agent> GetAgentsDalrozo()
        {
            // Same shape as GetServicesDalrozo: affectations with both tiers are loaded, and only
            // rows typed Agent are kept.
            return this.Set<Agent>()
                .Include<Agent, IEnumerable<Tiers>>(s => s.Affectations.Select(t => t.Tiers))
                .Include<Agent, IEnumerable<Tiers>>(s => s.Affectations.Select(t => t.TiersPere))
                .Where(t => t.Type == TypeTiers.Agent)
                .ToList();
        }
        public ICollection<Qualification> GetQualificationsDalrozo()
        {
            return this.Set<Qualification>().ToList();
        }
        public ICollection<Agent> GetTiersAgentsDalrozo()
        {
            // Unlike GetAgentsDalrozo, there is no Type filter and no Include, so every Agent row
            // comes back without its affectations loaded eagerly.
            return this.Set<Agent>().ToList();
        }
        public ICollection<Civilite> GetCivilitesDalrozo()
        {
            return this.Set<Civilite>().ToList();
        }
        public ICollection<TiersAffectation> GetTiersAffectationsDalrozo()
        {
            // Only the Tiers side of each affectation is included; TiersPere is not loaded here.
            return this.Set<TiersAffectation>()
                .Include<TiersAffectation, Tiers>(t => t.Tiers)
                .ToList();
        }
        public ICollection<NatureService> GetNaturesDesServicesDalrozo()
        {
            return this.Set<NatureService>().ToList();
        }
        public ICollection<Collectivite> GetTiersCollectivitesDalrozo()
        {
            return this.Set<Collectivite>().ToList();
        }
        public ICollection<Service> GetTiersServicesDalrozo()
        {
            return this.Set<Service>().ToList();
        }
        // The role ids are compared as RoleId?: a cast of an unset id to RoleId would fail when Entity
        // Framework reads the value, before the null test could apply.
        public ICollection<TiersRole> GetServicesGestionnairesDeVoirieDalrozo()
        {
            // A role is kept when it matches RoleGestionnaireDeVoirieId and is current on
            // DateServeur: it starts on or before that date and either has no end or ends on or
            // after it, both bounds inclusive. When the id is null, the list is empty.
            return this.Set<TiersRole>()
                .Where(tr => RoleGestionnaireDeVoirieId != null
                          && (RoleId?)tr.RoleId == RoleGestionnaireDeVoirieId
                          && tr.DateDeDebut <= DateServeur && (tr.DateDeFin == null || tr.DateDeFin >= DateServeur))
                .ToList();
        }
        public ICollection<TiersRole> GetServicesGestionnairesDeBatimentDalrozo()
        {
            // Same date window as the previous method, for RoleGestionnaireDeBatimentId.
            return this.Set<TiersRole>()
                .Where(tr => RoleGestionnaireDeBatimentId != null
                          && (RoleId?)tr.RoleId == RoleGestionnaireDeBatimentId
                          && tr.DateDeDebut <= DateServeur && (tr.DateDeFin == null || tr.DateDeFin >= DateServeur))
                .ToList();
        }
        public ICollection<TiersRole> GetServicesProprietairesDalrozo()
        {
            // Same date window again, for RoleProprietaireDeBatimentId.
            return this.Set<TiersRole>()
                .Where(tr => RoleProprietaireDeBatimentId != null
                          && (RoleId?)tr.RoleId == RoleProprietaireDeBatimentId
                          && tr.DateDeDebut <= DateServeur && (tr.DateDeFin == null || tr.DateDeFin >= DateServeur))
                .ToList();
        }
        #endregion

        #region QUARITO
        public IDbSet<TEntity> SetQUARITO<TEntity>() where TEntity : class
        {
            // Goes to QUARITOContext, whereas the DALROZO methods use this.Set.
            return this.QUARITOContext.Set<TEntity>();
        }
        public void LoadTiersData()
        {
            // Collectivities load when either flag equals 1; any other value skips a step and
            // leaves that property as it was.
            if (m_doOrganigramme == 1 || m_doAgent == 1)
            {
                this.Log.Info("Chargement du référentiel RH COLLECTIVITE.");
                this.CollectivitesQUARITO = this.GetCollectivitesQUARITO();
                this.Log.Info($"{this.CollectivitesQUARITO.Count.ToString()} collectivités chargées depuis le référentiel RH.");
            }

            if (m_doOrganigramme == 1)
            {
                this.Log.Info("Chargement du référentiel RH ORAGANIGRAMME.");
                this.ServicesQUARITO = this.GetServicesQUARITO();
                this.Log.Info($"{this.ServicesQUARITO.Count.ToString()} services chargés depuis le référentiel RH.");
            }

            if (m_doAgent == 1)
            {
                this.Log.Info("Chargement du référentiel RH AGENT.");
                this.AgentsQUARITO = this.GetAgentsQUARITO();
                this.Log.Info($"{this.AgentsQUARITO.Count.ToString()} agents chargés depuis le référentiel RH.");
            }
        }
        #endregion

        #region UPDATE_OR_CREATE_DALROZO

        #region COLLECTIVITE
        private void UpdateOrCreateCollectivitesDalrozo()
        {
            this.Log.Info("-----------------------------------------------");
            this.Log.Info("Traitement des collectivités");

            foreach (var col in this.CollectivitesQUARITO)
            {
                // Matching compares Numero with the QUARITO Id. If several DALROZO rows share a
                // number, only the first is updated. Created rows are added to
                // CollectivitesDALROZO, so a duplicate Id later in the loop finds that row instead
                // of creating a second one.
                var colDalrozo = this.CollectivitesDALROZO.FirstOrDefault(va => va.Numero == col.Id);
                if (colDalrozo != null) this.UpdateCollectiviteDalrozo(colDalrozo, col);
                else                 this.CreateCollectiviteDalrozo(col);
            }
        }
        private void UpdateCollectiviteDalrozo(Collectivite collDalrozo, CollectiviteQUARITO collQUARITO)
        {
            // An Id of 0 skips the whole update, so no field changes and no count is added.
            if (collDalrozo.Id != 0)
            {
                bool isModification = false;

                // A null label never overwrites the name; only a different, non-null label counts
                // as a change.
                if (collQUARITO.LibelleCollectivite != null && collQUARITO.LibelleCollectivite != collDalrozo.Nom)
                {
                    collDalrozo.Nom = collQUARITO.LibelleCollectivite;
                    isModification = true;
                }

                // UpsizeTs and the counter move only when a field actually changed.
                if (isModification)
                {
                    collDalrozo.UpsizeTs = DateTime.Now;
                    this.Log.Info($"CD_COLLECTIVITE : {collQUARITO.Id} - La collectvitié '{collQUARITO.LibelleCollectivite}' a été modifiée.");
                    this.NbCollectivitesModifiees++;
                }
            }
        }
        private void CreateCollectiviteDalrozo(CollectiviteQUARITO collQUARITO)
        {
            // Ajout de la collectivité
            var createdColl = this.Set<Collectivite>().Add(new Collectivite());
            createdColl.ComputedProperties = true;
            // Numero keeps the QUARITO Id, which is the key the update path matches on.
            createdColl.Numero = collQUARITO.Id;
            createdColl.Type = TypeTiers.Collectivite;
            createdColl.CodeIcone = 31;
            createdColl.Nom = collQUARITO.LibelleCollectivite;
            createdColl.Actif = true;
            createdColl.Litige = false;
            createdColl.CoefBPM = 1;
            createdColl.InsizeTs = DateTime.Now;
            createdColl.UpsizeTs = DateTime.Now;

            // Adding the row to the in-memory list lets later lookups in the same loop see it.
            this.CollectivitesDALROZO.Add(createdColl);

            // Ajout de l'affectation
            TiersAffectation createdCollAffectationSvgAdmin = this.Set<TiersAffectation>().Add(new TiersAffectation());
            // The affectation starts now and no end date is set.
            createdCollAffectationSvgAdmin.DateDeDebut = DateTime.Now;
            createdCollAffectationSvgAdmin.Tiers = createdColl;
            // TiersId copies whatever createdColl.Id holds at this point, before any save; the
            // Tiers navigation links the two as well.
            createdCollAffectationSvgAdmin.TiersId = createdColl.Id;
            // Affectations is replaced by a new list holding only this affectation.
            createdColl.Affectations = new List<TiersAffectation>();
            createdColl.Affectations.Add(createdCollAffectationSvgAdmin);

            this.Log.Info($"CD_COLLECTIVITE : {collQUARITO.Id} - La collectivité '{collQUARITO.LibelleCollectivite}' a été créée.");
            this.NbCollectivitesAjoutees++;
        }
        #endregion

        #endregion
    }
}
