using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Characteristic value recorded against a declared item; it feeds the change log through
    /// ISupportLog using the reading date.
    /// </summary>
    public class ElementDeclaratifPatrimoineValeurCaracteristique : ValeurCaracteristique, ISupportLog, IKey
    {
        #region Propriétés

        /// <summary>Clé étrangère du objet Patrimoine lié</summary>
        public int PatrimoineId { get; set; }

        /// <summary>Les valeurs des éléments reliés à ce patrimoine pour le type "ElementDeclaratif"</summary>
        [JsonIgnore]
        public virtual Patrimoine Patrimoine { get; set; }

        /// <summary>Les valeurs des relevés reliées à ce patrimoine pour le type "ElementDeclaratif"
        /// et dont l'élément declaratif possède le template on</summary>
        public int? PatrimoineElementDeclaratifId { get; set; }

        /// <summary>Date du relevé</summary>
        public DateTime? DateReleve { get; set; }

        /// <summary>
        /// La pièce jointe de type photo qui possède l'image que l'on veut utiliser pour ce relevé
        /// </summary>
        public int? PieceJointeId { get; set; }

        /// <summary>
        /// La pièce jointe de type photo qui possède l'image que l'on veut utiliser pour ce relevé
        /// </summary>
        public PieceJointe PieceJointe { get; set; }

        #endregion

        #region Propriétés de navigation

        /// <summary>
        /// Kept out of JSON, so ToString on a deserialized copy cannot follow this link back to the
        /// referenced asset.
        /// </summary>
        [JsonIgnore]
        public virtual PatrimoineElementDeclaratif PatrimoineElementDeclaratif { get; set; }
        public virtual ICollection<ElementDeclaratifReleveCaracteristique> ElementDeclaratifReleveCaracteristiques { get; set; }

        public virtual ICollection<ElementDeclaratifValeurCaracteristiqueListe> ElementDeclaratifValeurCaracteristiqueListes { get; set; }

        #endregion

        /// <summary>
        /// Declared-item values show the full path of the referenced asset when it is loaded, and multiple-choice
        /// values join their labels with ", ", skipping entries without a list item. Otherwise the
        /// base formatting applies. Caracteristique must be loaded.
        /// </summary>
        public override string ToString()
        {
            if (Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.ElementDeclaratif)
            {
                if (PatrimoineElementDeclaratifId.HasValue && PatrimoineElementDeclaratif != null && PatrimoineElementDeclaratif.Patrimoine != null)
                {
                    // Uses PatrimoineElementDeclaratif and its Patrimoine when loaded;
                    // otherwise the base formatting applies.
                    return PatrimoineElementDeclaratif.Patrimoine.CompleteText;
                }
            }
            if (Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeAChoixMultiple && ElementDeclaratifValeurCaracteristiqueListes != null)
            {
                return string.Join(", ", ElementDeclaratifValeurCaracteristiqueListes.Where(x => x.CaracteristiqueListe != null).Select(x => x.CaracteristiqueListe.Libelle));
            }
            return base.ToString();
        }

        #region Properties Pour le ISupportLog

        /// <summary>
        /// The log date is the reading date, so it is null when no reading date was entered.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie
        {
            get
            {
                return DateReleve;
            }
        }

        [NotMapped]
        string ISupportLog.EntityId
        {
            get
            {
                return Id.ToString();
            }
        }

        [NotMapped]
        string ISupportLog.Code
        {
            get
            {
                // Uses the third asset number, the same code ElementDeclaratifPatrimoine logs, and
                // requires Patrimoine to be loaded.
                return Patrimoine.NumeroPatrimoine3;
            }
        }

        [NotMapped]
        string ISupportLog.Libelle
        {
            get
            {
                return Caracteristique.Libelle;
            }
        }

        [NotMapped]
        string ISupportLog.Valeur
        {
            get
            {
                // Joined with "," and no space, unlike ToString. Entries whose CaracteristiqueListe
                // is not loaded are skipped, and an unloaded collection falls back to ToString.
                if (Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeAChoixMultiple && ElementDeclaratifValeurCaracteristiqueListes != null)
                {
                    var libelles = new List<string>();
                    foreach (var vcl in ElementDeclaratifValeurCaracteristiqueListes.Where(x => x.CaracteristiqueListe != null))
                    {
                        libelles.Add(vcl.CaracteristiqueListe.Libelle);
                    }
                    return string.Join(",", libelles);
                }
                return ToString();
            }
        }

        #endregion
    }
}
