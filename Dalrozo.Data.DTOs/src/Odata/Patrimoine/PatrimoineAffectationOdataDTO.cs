/*
 * Records one placement of an asset under a parent asset over a date range, with quantity and a
 * divestment flag. Its code, full label and level can be set directly, and if they are not set
 * they are read from the nested Patrimoine DTO, which is kept out of JSON and mapping.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Net.Mail;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(PatrimoineAffectation))]
    public class PatrimoineAffectationOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        /// <summary>
        /// A null field means "not set": the matching property then falls back to Patrimoine.
        /// </summary>
        private string _codeComplet;
        private string _libelleComplet;
        private int? _niveau;

        public int PatrimoineId { get; set; }
        /// <summary>
        /// Null means the asset sits at the top of the hierarchy; PatrimoineOdataDTO uses this to
        /// build codes and levels.
        /// </summary>
        public int? PatrimoinePereId { get; set; }
        public DateTime DateDebut { get; set; }
        public DateTime? DateFin { get; set; }

        /// <summary>
        /// When _codeComplet is null the getter dereferences Patrimoine, so Patrimoine must be
        /// loaded before this is read without an explicit value. The same holds for LibelleComplet
        /// and Niveau.
        /// </summary>
        public string CodeComplet
        {
            get { return _codeComplet ?? Patrimoine.CodeComplet; }
            set { _codeComplet = value; }
        }
        public string LibelleComplet
        {
            get { return _libelleComplet ?? Patrimoine.LibelleComplet; }
            set { _libelleComplet = value; }
        }
        public int Niveau
        {
            get { return _niveau ?? Patrimoine.Niveau; }
            set { _niveau = value; }
        }

        public decimal Quantite { get; set; }
        public bool Desinvestissement { get; set; }

        /// <summary>
        /// Navigation objects are excluded from JSON and mapping, so only the ids such as
        /// PatrimoineId and PatrimoinePereId travel.
        /// </summary>
        [JsonIgnore]
        [IgnoreMap]
        public virtual PatrimoineOdataDTO Patrimoine { get; set; }

        [JsonIgnore]
        [IgnoreMap]
        public virtual PatrimoineOdataDTO PatrimoinePere { get; set; }

        public int? EquipementParentId { get; set; }

        [JsonIgnore]
        [IgnoreMap]
        public virtual PatrimoineOdataDTO EquipementParent { get; set; }
    }
}
