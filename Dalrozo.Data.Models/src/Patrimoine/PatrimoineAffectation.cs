/*
 * Places an asset under a parent asset for a date range, with a quantity and optional links to a
 * parent equipment, a tiers and an agent. CodeComplet, LibelleComplet and Niveau are stored values
 * that, while unset, fall back to the live values computed on Patrimoine, which themselves read
 * the asset's current affectation. Patrimoine chooses among these records by comparing DateFin
 * with its CurrentDate.
 */
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class PatrimoineAffectation : Entity
    {
        #region Propriétés

        [Required]
        public int PatrimoineId { get; set; }
        public int? PatrimoinePereId { get; set; }

        [Required]
        public DateTime DateDebut { get; set; }
        public DateTime? DateFin { get; set; }

        private string _codeComplet;
        [Required]
        public string CodeComplet
        {
            // The fallback dereferences Patrimoine, so it must be loaded whenever no value was
            // stored; the same holds for LibelleComplet and Niveau.
            get { return _codeComplet ?? Patrimoine.CodeComplet; }
            set { _codeComplet = value; }
        }

        private string _libelleComplet;
        [Required]
        public string LibelleComplet
        {
            get { return _libelleComplet ?? Patrimoine.LibelleComplet; }
            set { _libelleComplet = value; }
        }

        /// <summary>
        /// Null means no stored level; the getter then takes the asset's computed Niveau, which is
        /// 0 when it cannot be computed.
        /// </summary>
        private int? _niveau;
        [Required]
        public int Niveau
        {
            get { return _niveau ?? Patrimoine.Niveau; }
            set { _niveau = value; }
        }

        [Required]
        public decimal Quantite { get; set; }

        [Required]
        public bool Desinvestissement { get; set; }

        #endregion

        #region Propriétés de navigation

        [JsonIgnore, IgnoreDataMember, Required]
        public virtual Patrimoine Patrimoine { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual Patrimoine PatrimoinePere { get; set; }

        public int? EquipementParentId { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual Patrimoine EquipementParent { get; set; }

        [JsonIgnore]
        public int? TiersId { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual Tiers Tiers { get; set; }

        [JsonIgnore]
        public int? AgentId { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual Agent Agent { get; set; }

        #endregion
    }
}
