/*
 * A node in a tree of classifications with a required label and an integer patrimony-type mask.
 * Each node derives its dotted id path, its slash-joined label path and its depth from its parent
 * chain when the parent is loaded, and falls back to stored values when it is not.
 */
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class Classification : Entity
    {
        [Required]
        public string Libelle { get; set; }
        public int? ClassificationPereId { get; set; }
        public int? PremiereClassificationId { get; set; }

        [Required]
        public int MasqTypePatrimoine { get; set; }

        [Required]
        public virtual TypeClassification TypeClassification { get; set; }

        /// <summary>
        /// Backing value for CompleteId, filled through the private setter and returned only when
        /// the parent id is set but the parent is not loaded.
        /// </summary>
        private string _completeId;

        public string CompleteId
        {
            // Only a parent id of 1000 or more counts as a real parent, and a null id fails the
            // comparison, so such a node is a root. Example: root 1000 gives ".1000.", and its
            // child 1005 gives ".1000.1005.".
            get { return ClassificationPereId >= 1000 ? (ClassificationPere != null ? string.Format("{0}{1}.", ClassificationPere.CompleteId, Id.ToString()) : _completeId) : "." + Id.ToString() + "."; }
            private set { _completeId = value; }
        }

        private string _completeText;

        public string CompleteText
        {
            // Uses the same parent test as CompleteId. Example: a root labelled A with a child
            // labelled B gives "A/B", and a root gives its own label.
            get { return ClassificationPereId >= 1000 ? (ClassificationPere != null ? string.Format("{0}/{1}", ClassificationPere.CompleteText, Libelle) : _completeText) : Libelle; }
            private set { _completeText = value; }
        }

        public string Numero { get; set; }

        private short _niveau;

        [Required]
        public short Niveau
        {
            // Roots are level 0 and each loaded parent adds one, so a grandchild of a root is
            // level 2.
            get { return ClassificationPereId >= 1000 ? (ClassificationPere != null ? (short)(ClassificationPere.Niveau + 1) : _niveau) : (short)0; }
            private set { _niveau = value; }
        }

        public int? IconeId { get; set; }

        [JsonIgnore, XmlIgnore, IgnoreDataMember]
        public virtual Classification ClassificationPere { get; set; }

        [JsonIgnore, XmlIgnore, IgnoreDataMember]
        public virtual Classification PremiereClassification { get; set; }
    }
}
