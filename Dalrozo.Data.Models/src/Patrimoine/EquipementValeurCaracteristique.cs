/*
 * Characteristic value held by one patrimony item, with an optional reading date, an attachment,
 * numeric readings and multiple-choice entries. Its text form joins the labels of the chosen
 * entries for a multiple-choice characteristic and otherwise defers to the base value. The
 * explicit ISupportLog members map the value onto a log record. The record's code comes from the
 * vehicle's second number or from the first number of any other patrimony.
 */
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class EquipementValeurCaracteristique : ValeurCaracteristique, ISupportLog, IKey, Ressources.Extendeds.PatrimoineCaracteristique
    {
        public int PatrimoineId { get; set; }

        [JsonIgnore]
        public virtual Patrimoine Patrimoine { get; set; }


        /// <summary>
        /// Date de saisie du relevé, null si pas applicable à cette TypeValeurCaracteristique
        /// </summary>
        public DateTime? DateReleve { get; set; }

        /// <summary>
        /// Identifiant de la pièce jointe éventuelle
        /// </summary>
        public int? PieceJointeId { get; set; }

        /// <summary>
        /// Pièce jointe éventuelle
        /// </summary>
        public PieceJointe PieceJointe { get; set; }

        /// <summary>
        /// Pour une valeur numérique rentrée au fur et a mesure, liste des releves
        /// </summary>
        public virtual ICollection<EquipementReleveCaracteristique> EquipementReleveCaracteristiques { get; set; }

        /// <summary>
        /// Valeur de la caractéristique lorsque il s'agit d'une liste à choix multiple
        /// </summary>
        public virtual ICollection<EquipementValeurCaracteristiqueListe> EquipementValeurCaracteristiqueListes { get; set; }

        /// <summary>
        /// Caracteristique must be loaded because it is read without a null check. For a
        /// multiple-choice characteristic with loaded entries, entries that have no list item are
        /// skipped and the labels are joined with ", ". For example, A and B give "A, B", and an
        /// empty collection gives an empty string. A null collection falls through to the base
        /// text.
        /// </summary>
        public override string ToString()
        {
            TypeValeurCaracteristique type = Caracteristique.TypeValeurCaracteristique;
            if (Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeAChoixMultiple)
            {
                if (this.EquipementValeurCaracteristiqueListes != null)
                {
                    return string.Join(", ", EquipementValeurCaracteristiqueListes.Where(x=>x.CaracteristiqueListe!=null).Select(x => x.CaracteristiqueListe.Libelle));
                }
            }
            return base.ToString();
        }

        #region ISupportLog

        [NotMapped]
        DateTime? ISupportLog.DateSaisie { get { return DateReleve; } }

        [NotMapped]
        string ISupportLog.EntityId { get { return Id.ToString(); } }

        [NotMapped]
        string ISupportLog.Code
        {
            get
            {
                // Patrimoine must be loaded; a vehicle is identified by NumeroPatrimoine2 and
                // every other patrimony by NumeroPatrimoine1.
                return ((Patrimoine is Dalrozo.Data.Models.ParcAuto.Vehicule) ? Patrimoine.NumeroPatrimoine2 : Patrimoine.NumeroPatrimoine1);
            }
        }

        [NotMapped]
        string ISupportLog.Libelle { get { return Caracteristique.Libelle; } }

        [NotMapped]
        string ISupportLog.Valeur
        {
            get
            {
                // Filters like ToString but joins with "," and no space, so A and B are logged as
                // "A,B". Every other case logs the ToString text.
                if (Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeAChoixMultiple && EquipementValeurCaracteristiqueListes != null)
                {
                    List<string> liste = new List<string>();
                    foreach (var item in EquipementValeurCaracteristiqueListes.Where(x => x.CaracteristiqueListe != null))
                    {
                        liste.Add(item.CaracteristiqueListe.Libelle);
                    }
                    return string.Join<string>(",", liste);
                }

                return ToString();
            }
        }
        #endregion
    }
}
