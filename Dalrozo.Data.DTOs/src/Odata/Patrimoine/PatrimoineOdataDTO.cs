/*
 * Base OData DTO for every kind of asset. It holds identity, numbering, entry and exit dates, a
 * set of dated assignments under parent assets, and dated third-party roles. From those sets it
 * picks the assignment and the roles current at CurrentDate, and walks up the parent chain to
 * build the hierarchical code, label path and depth. CurrentDate and the collections must be set
 * before the derived properties are first read, because the chosen assignment and roles are
 * cached. Setting ComputedProperties to false switches the hierarchy properties to their stored
 * fallbacks.
 */
using Dalrozo.Data.DTOs.Odata.ParcAuto;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    /// <summary>
    /// Declares the subclasses for DataContract serialization, so a property typed
    /// PatrimoineOdataDTO can carry any of them.
    /// </summary>
    [KnownType(typeof(SiteOdataDTO))]
    [KnownType(typeof(BatimentOdataDTO))]
    [KnownType(typeof(EspaceVertOdataDTO))]
    [KnownType(typeof(VoirieOdataDTO))]
    [KnownType(typeof(VehiculeOdataDTO))]
    [KnownType(typeof(ElementDeclaratifPatrimoineOdataDTO))]
    public class PatrimoineOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        [IgnoreMap]
        private string _text;
        [IgnoreMap]
        private string _libelleComplet;
        /// <summary>
        /// Cache for AffectationCourante; once it holds an assignment, later reads do not look at
        /// Affectations again.
        /// </summary>
        private PatrimoineAffectationOdataDTO _affectationCourante;
        [IgnoreMap]
        private BonsRoleTiersOdataDTO _collectiviteDAffectation;
        [IgnoreMap]
        private BonsRoleTiersOdataDTO _serviceDAffectation;

        public string Libelle { get; set; }

        public virtual int CodeIcone { get; set; }

        public string NumeroPatrimoine1 { get; set; }

        public string NumeroPatrimoine2 { get; set; }

        public virtual string NumeroPatrimoine3 { get; set; }

        public bool Archivage { get; set; }

        public DateTime DateEntree { get; set; }

        public DateTime? DateSortie { get; set; }

        /// <summary>
        /// Get-only and never set here, so the base returns the enum default; subclasses such as
        /// VehiculeOdataDTO override it.
        /// </summary>
        public virtual TypePatrimoine TypePatrimoine { get; }

        [IgnoreMap]
        public virtual string Text
        {
            get { return _text ?? Libelle; }
            set { _text = value; }
        }

        /// <summary>
        /// Dotted path of ids from the root down, made by recursing through the parent assignments.
        /// A root with Id 3 gives ".3."; a child with Id 8 under it gives ".3.8.". Empty when
        /// computation is off, when no assignment is found, or when a parent id is set but the
        /// parent object is not loaded.
        /// </summary>
        [IgnoreMap]
        public string CodeComplet
        {
            get
            {
                if (ComputedProperties)
                {
                    var pAffectation = AffectationCourante;
                    if (pAffectation != null)
                    {
                        if (!pAffectation.PatrimoinePereId.HasValue)
                        {
                            return string.Format(".{0}.", Id);
                        }
                        else if (pAffectation.PatrimoinePere != null)
                        {
                            return string.Format("{0}{1}.", pAffectation.PatrimoinePere.CodeComplet, Id);
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// With a resolved assignment it joins the parent's CompleteText and this Text with "/".
        /// Otherwise it keeps the stored full label up to its last "/" and swaps the last segment
        /// for Text: "Site A/Bat 1" with Text "Bat 1 bis" gives "Site A/Bat 1 bis". When the stored
        /// label is empty this fallback first writes Libelle into it.
        /// </summary>
        [IgnoreMap]
        public string CompleteText
        {
            get
            {
                if (ComputedProperties)
                {
                    var pAffectation = AffectationCourante;
                    if (pAffectation != null)
                    {
                        if (!pAffectation.PatrimoinePereId.HasValue)
                        {
                            return Text;
                        }
                        else if (pAffectation.PatrimoinePere != null)
                        {
                            return pAffectation.PatrimoinePere.CompleteText + "/" + Text;
                        }
                    }
                }
                if (string.IsNullOrEmpty(_libelleComplet))
                {
                    _libelleComplet = Libelle;
                }
                var idx = _libelleComplet.LastIndexOf('/');
                if (idx == -1)
                {
                    return Text;
                }
                else
                {
                    return _libelleComplet.Substring(0, idx) + "/" + Text;
                }
            }
        }

        /// <summary>
        /// Like CompleteText but built from Libelle, so a Text override does not show here. Its
        /// fallback returns the stored value unchanged, which may be null.
        /// </summary>
        [IgnoreMap]
        public string LibelleComplet
        {
            get
            {
                if (ComputedProperties)
                {
                    var pAffectation = AffectationCourante;
                    if (pAffectation != null)
                    {
                        if (!pAffectation.PatrimoinePereId.HasValue)
                        {
                            return Libelle;
                        }
                        else if (pAffectation.PatrimoinePere != null)
                        {
                            return pAffectation.PatrimoinePere.LibelleComplet + "/" + Libelle;
                        }
                    }
                }
                return _libelleComplet;
            }
            private set { _libelleComplet = value; }
        }

        /// <summary>
        /// Depth in the hierarchy: 1 for a root, the parent's depth plus 1 below it, and 0 when it
        /// cannot be resolved.
        /// </summary>
        [IgnoreMap]
        public int Niveau
        {
            get
            {
                if (ComputedProperties)
                {
                    var pAffectation = AffectationCourante;
                    if (pAffectation != null)
                    {
                        if (!pAffectation.PatrimoinePereId.HasValue)
                        {
                            return 1;
                        }
                        else if (pAffectation.PatrimoinePere != null)
                        {
                            return pAffectation.PatrimoinePere.Niveau + 1;
                        }
                    }
                }
                return 0;
            }
        }

        public bool FPret { get; set; }
        public bool FLocation { get; set; }

        public virtual ICollection<PatrimoineAffectationOdataDTO> Affectations { get; set; }

        [JsonIgnore]
        [IgnoreMap]
        public virtual DateTime CurrentDate { get; set; }

        /// <summary>
        /// Picks the assignment still open at CurrentDate. It sorts by DateFin, where nulls sort
        /// first, so an open-ended one wins over one ending later. If none is open it takes the
        /// most recently ended one. A null result is not cached, so the search runs again on the
        /// next read.
        /// </summary>
        [JsonIgnore]
        [IgnoreMap]
        public virtual PatrimoineAffectationOdataDTO AffectationCourante
        {
            get
            {
                if (_affectationCourante == null)
                {
                    var affectations = Affectations;
                    if (affectations != null)
                    {
                        var affectationActive = affectations.OrderBy(paf => paf.DateFin).FirstOrDefault(paf => paf.DateFin == null || paf.DateFin > CurrentDate);
                        if (affectationActive == null)
                        {
                            affectationActive = affectations.OrderByDescending(paf => paf.DateFin).FirstOrDefault(paf => paf.DateFin <= CurrentDate);
                        }
                        _affectationCourante = affectationActive;
                    }
                }
                return _affectationCourante;
            }
        }

        /// <summary>
        /// Defaults to true. When false, CodeComplet, CompleteText, LibelleComplet and Niveau skip
        /// the parent walk and use their fallbacks.
        /// </summary>
        [IgnoreMap]
        public bool ComputedProperties { get; set; } = true;

        public int? NaturePatrimoineId { get; set; }

        public virtual Reference.NaturePatrimoineOdataDTO NaturePatrimoine { get; set; }

        public virtual ICollection<BonsRoleTiersOdataDTO> BonsRoleTiers { get; set; }

        /// <summary>
        /// Lazily resolved with the Proprietaire role and cached; the setter lets a caller supply
        /// it and skip the lookup.
        /// </summary>
        [JsonIgnore]
        [IgnoreMap]
        public BonsRoleTiersOdataDTO CollectiviteDAffectation
        {
            get
            {
                return _collectiviteDAffectation ?? (_collectiviteDAffectation = GetAffectationCourante(RoleId.Proprietaire));
            }
            set { _collectiviteDAffectation = value; }
        }

        /// <summary>
        /// Same pattern as CollectiviteDAffectation, with the ResponsableInformatique role.
        /// </summary>
        [JsonIgnore]
        [IgnoreMap]
        public BonsRoleTiersOdataDTO ServiceDAffectation
        {
            get
            {
                return _serviceDAffectation ?? (_serviceDAffectation = GetAffectationCourante(RoleId.ResponsableInformatique));
            }
            set { _serviceDAffectation = value; }
        }

        /// <summary>
        /// Same date rule as AffectationCourante, limited to one role: the role still open at
        /// CurrentDate, nulls first, or else the most recently ended one. Returns null when
        /// BonsRoleTiers is null or has no entry for the role.
        /// </summary>
        private BonsRoleTiersOdataDTO GetAffectationCourante(RoleId roleId)
        {
            var brts = BonsRoleTiers;
            if (brts == null)
            {
                return null;
            }
            var role = brts.OrderBy(brt => brt.DateDeFin).FirstOrDefault(brt => (brt.DateDeFin == null || brt.DateDeFin > CurrentDate) && brt.RoleId == roleId);
            if (role == null)
            {
                role = brts.OrderByDescending(brt => brt.DateDeFin).FirstOrDefault(brt => brt.DateDeFin <= CurrentDate && brt.RoleId == roleId);
            }
            return role;
        }

        public int? ProprietaireBudgetId { get; set; }
    }
}
