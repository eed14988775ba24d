using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Interventions
{
    /// <summary>
    /// Hours worked by an agent for a service, with hourly, overtime and expense rates.
    /// </summary>
    public class HeureAgent : HeureEntity
    {
        #region Proprietes

        public int? AgentId { get; set; }
        public virtual Agent Agent { get; set; }

        public int ServiceId { get; set; }
        public virtual Service Service { get; set; }

        public int? HeureSupplementaireId { get; set; }
        public virtual HeureSupplementaire HeureSupplementaire { get; set; }

        public decimal TauxHoraire { get; set; }

        /// <summary>
        /// Overtime raise as a fraction of the hourly rate, e.g. 0.25 for 25 %.
        /// </summary>
        public decimal TauxHeuresSupplementaires { get; set; }

        public TypeMainDOeuvre TypeMainDOeuvre { get; set; }

        public decimal TauxFrais { get; set; }

        public decimal NbFrais { get; set; }

        public short Etat { get; set; }

        public int? QualificationId { get; set; }

        public string LibelleTravaux { get; set; }

        public int? TypeActiviteId { get; set; }

        public int? TypeHeureId { get; set; }
        public virtual TypeHeure TypeHeure { get; set; }

        public int? TypeFraisId { get; set; }
        public virtual TypeFrais TypeFrais { get; set; }

        /// <summary>
        /// Not stored: hours at the rate raised by the overtime fraction, plus expenses. Example:
        /// 8 h at 20 with 0.25 overtime and 2 expenses at 15 gives 8×20×1.25 + 30 = 230. The empty
        /// setter drops any value assigned by mappers or serializers.
        /// </summary>
        public override decimal MontantTotal
        {
            get { return NbHeures * TauxHoraire * (1 + TauxHeuresSupplementaires) + (NbFrais * TauxFrais); }
            protected set { }
        }

        #endregion
    }
}
