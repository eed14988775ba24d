/*
 * Represents an element-declaratif asset as a Patrimoine subtype. It has a fixed TypePatrimoine,
 * an icon code that defaults to 1, and its own collection of characteristic values. The explicit
 * ISupportLog members feed a log from existing fields: DateEntree as the date, Id as text,
 * NumeroPatrimoine3 as the code, LibelleComplet as the label and no value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class ElementDeclaratifPatrimoine : Patrimoine, ISupportLog, IKey
    {
        #region Propriétés
        public override int CodeIcone { get; set; } = 1;

        #endregion

        #region Propriétés de navigation

        public override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.ElementDeclaratif; } }

        public virtual ICollection<ElementDeclaratifPatrimoineValeurCaracteristique> Caracteristiques { get; set; }

        #endregion

        #region Properties Pour le ISupportLog

        [NotMapped]
        DateTime? ISupportLog.DateSaisie
        {
            get
            {
                return DateEntree;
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
                // Uses the third asset number, whereas Equipement logs NumeroPatrimoine1.
                return NumeroPatrimoine3;
            }
        }

        [NotMapped]
        string ISupportLog.Libelle
        {
            get
            {
                return LibelleComplet;
            }
        }

        [NotMapped]
        string ISupportLog.Valeur
        {
            get
            {
                // Always null, so the log records no value for this entity.
                return null;
            }
        }

        #endregion
    }
}
