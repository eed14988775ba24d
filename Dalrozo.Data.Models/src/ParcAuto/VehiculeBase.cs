using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.ParcAuto
{
    /// <summary>
    /// Base of the vehicle assets: usage costs, counters and the flags stored as shorts.
    /// </summary>
    public abstract class VehiculeBase : Dalrozo.Data.Models.Patrimoine.Patrimoine
    {
        #region Propriétés

        /// <summary>
        /// Stored utility flag: 1 for a utility vehicle, 0 otherwise.
        /// </summary>
        public short UtilitaireShort { get; set; }

        /// <summary>
        /// Not stored: reads and writes UtilitaireShort, where only 1 counts as true.
        /// </summary>
        public bool Utilitaire
        {
            get { return UtilitaireShort == 1; }
            set { UtilitaireShort = value ? (short)1 : (short)0; }
        }

        /// <summary>
        /// Stored repair-order flag: 1 for true, 0 otherwise.
        /// </summary>
        public short ORVShort { get; set; }

        /// <summary>
        /// Not stored: reads and writes ORVShort, where only 1 counts as true.
        /// </summary>
        public bool ORV
        {
            get { return ORVShort == 1; }
            set { ORVShort = value ? (short)1 : (short)0; }
        }

        /// <summary>
        /// Chooses which of the cost fields below applies to usage.
        /// </summary>
        public TypeCoutUtilisationVehicule TypeCoutUtilisation { get; set; }

        public decimal CoutHoraire { get; set; }

        public decimal CoutKilometriqueNormal { get; set; }

        public decimal CoutKilometriqueSupplementaire { get; set; }

        public decimal CoutForfaitaire { get; set; }

        public int CompteurDerniereIntervention { get; set; }

        public int CompteurDernierePriseDeCarburant { get; set; }

        public int? CompteurDerniereUtilisation { get; set; }

        public UniteDeCalcul UniteDeCalcul { get; set; }

        /// <summary>
        /// Not stored: the highest of the recorded readings, e.g. 12000, 12500 and 12300 give
        /// 12500; the last-use reading counts only when present.
        /// </summary>
        public int Compteur
        {
            get
            {
                var compteur = Math.Max(CompteurDerniereIntervention, CompteurDernierePriseDeCarburant);
                if (CompteurDerniereUtilisation.HasValue)
                {
                    return Math.Max(compteur, CompteurDerniereUtilisation.Value);
                }
                return compteur;
            }
        }

        #endregion

        #region Propriétés de navigation

        public virtual ICollection<EquipementValeurCaracteristique> Caracteristiques { get; set; }

        #endregion
    }
}
