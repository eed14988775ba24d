/*
 * Abstract equipment DTO that adds address, classification and intervention collections. From the
 * classifications it derives two labelled text columns, Quartier and Secteur. Each getter finds
 * the first classification whose root id matches a fixed number, returns that node's full path
 * text and caches it in a backing field. A setter can preset either value and bypass the lookup.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    public abstract class PatrimoineEquipementOdata2DTO : EquipementOdata2DTO
    {
        public virtual ICollection<PatrimoineAdresseOdataDTO> Adresses { get; set; }
        public virtual ICollection<PatrimoineClassificationOdataDTO> Classifications { get; set; }
        [JsonIgnore]
        [IgnoreMap]
        public virtual ICollection<InterventionPatrimoineOdataDTO> Interventions { get; set; }

        private string _classificationQuartier;

        [JsonIgnore]
        [Odata("Quartier")]
        public string Quartier
        {
            get
            {
                // An empty result is not cached, so the lookup reruns on every read until a match
                // is found or a non-empty value is set.
                if (string.IsNullOrEmpty(_classificationQuartier))
                {
                    return _classificationQuartier = GetQuartier();
                }

                return _classificationQuartier;
            }
            set { _classificationQuartier = value; }
        }

        private string _classificationSecteur;

        [JsonIgnore]
        [Odata("Secteur")]
        public string Secteur
        {
            get
            {
                if (string.IsNullOrEmpty(_classificationSecteur))
                {
                    return _classificationSecteur = GetSecteur();
                }

                return _classificationSecteur;
            }
            set { _classificationSecteur = value; }
        }

        private string GetQuartier()
        {
            if (this.Classifications != null)
            {
                // Root id 10 selects the quartier tree, and entries with no root id count as 0 and
                // never match. Each link's Classification must be loaded for this lookup.
                var classification = this.Classifications.FirstOrDefault(c => c.Classification.PremiereClassificationId.GetValueOrDefault() == 10); //quartier

                if (classification != null)
                {
                    return classification.Classification.CompleteText;
                }
            }

            return string.Empty;
        }

        private string GetSecteur()
        {
            if (this.Classifications != null)
            {
                // Same lookup as GetQuartier, using root id 11.
                var classification = this.Classifications.FirstOrDefault(c => c.Classification.PremiereClassificationId.GetValueOrDefault() == 11); //secteur

                if (classification != null)
                {
                    return classification.Classification.CompleteText;
                }
            }

            return string.Empty;
        }
    }
}
