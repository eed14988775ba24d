using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Interventions
{
    /// <summary>
    /// Vehicle usage entry; the cost type picks which of the unit rates MontantTotal uses.
    /// </summary>
    public class HeureVehicule : HeureEntity
    {
        #region Proprietes

        public int VehiculeId { get; set; }
        public virtual Vehicule Vehicule { get; set; }

        public int NbKm { get; set; }

        public int NbKmSupplementaires { get; set; }

        public decimal CoutHoraire { get; set; }

        public decimal CoutKmNormal { get; set; }

        public decimal CoutKmSupplementaire { get; set; }

        public decimal CoutForfaitaire { get; set; }

        public TypeCoutUtilisationVehicule TypeCoutUtilisationVehicule { get; set; }

        public short EtatHeureVehicule { get; set; }

        /// <summary>
        /// Decimal, so fractional packages are allowed.
        /// </summary>
        public decimal NombreForfaits { get; set; }

        /// <summary>
        /// Cost of the use, from the hours, the kilometres or the packages depending on the cost
        /// type; any other cost type gives zero. The empty setter lets the stored value be read
        /// back without overriding the computed one.
        /// </summary>
        public override decimal MontantTotal
        {
            get
            {
                switch (TypeCoutUtilisationVehicule)
                {
                    case TypeCoutUtilisationVehicule.Horaire:
                        return CoutHoraire * NbHeures;

                    case TypeCoutUtilisationVehicule.Kilometrique:
                        return (CoutKmNormal * NbKm) + (CoutKmSupplementaire * NbKmSupplementaires);

                    case TypeCoutUtilisationVehicule.Forfaitaire:
                        return CoutForfaitaire * NombreForfaits;

                    default:
                        return 0;
                }
            }
            protected set { }
        }

        #endregion
    }
}
