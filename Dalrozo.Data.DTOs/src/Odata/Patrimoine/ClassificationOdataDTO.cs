/*
 * A node of a classification tree mapped from Classification, with a parent id, root id and type.
 * CompleteId, CompleteText and Niveau derive a dotted id path, a slash-joined label and a depth by
 * recursing up ClassificationPere, and are excluded from mapping. When a parent id is set but the
 * parent object is not loaded, they fall back to private backing fields.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(Classification))]
    public class ClassificationOdataDTO : DTO
    {
        [Odata("Libellé")]
        public string Libelle { get; set; }
        public int? ClassificationPereId { get; set; }
        public int? PremiereClassificationId { get; set; }
        public int MasqTypePatrimoine { get; set; }
        public virtual TypeClassification TypeClassification { get; set; }
        public int? IconeId { get; set; }

        private string _completeId;
        [IgnoreMap]
        public string CompleteId
        {
            get
            {
                // For example, root 3 gives ".3." and child 7 under it gives ".3.7."; with a
                // parent id but no loaded parent, the stored _completeId is returned, which may be
                // null.
                if (!ClassificationPereId.HasValue) { return "." + Id.ToString() + "."; }
                else if (ClassificationPere != null) { return string.Format("{0}{1}.", ClassificationPere.CompleteId, Id.ToString()); }
                else { return _completeId; }
            }
            private set { _completeId = value; }
        }

        private string _completeText;
        [IgnoreMap]
        public string CompleteText
        {
            get
            {
                // A root returns its own Libelle; a child labelled "Centre" under a root labelled
                // "Nord" returns "Nord/Centre".
                if (!ClassificationPereId.HasValue) { return Libelle; }
                else if (ClassificationPere != null) { return string.Format("{0}/{1}", ClassificationPere.CompleteText, Libelle); }
                else { return _completeText; }
            }
            private set { _completeText = value; }
        }
        [Odata("Numéro")]
        public string Numero { get; set; }
        private short _niveau;
        [IgnoreMap]
        public short Niveau
        {
            get
            {
                // Roots are level 0, and each loaded ancestor adds one.
                if (!ClassificationPereId.HasValue) { return 0; }
                else if (ClassificationPere != null) { return (short)(ClassificationPere.Niveau + 1); }
                else { return _niveau; }
            }
            private set { _niveau = value; }
        }

        /// <summary>
        /// Kept out of JSON and XML output, so serialized nodes do not embed their ancestor chain.
        /// </summary>
        [JsonIgnore, XmlIgnore, IgnoreMap]
        public virtual ClassificationOdataDTO ClassificationPere { get; set; }

        [JsonIgnore, XmlIgnore, IgnoreMap]
        public virtual ClassificationOdataDTO PremiereClassification { get; set; }
    }
}
