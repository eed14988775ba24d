/*
 * Civility title entry: a required label and active flag, plus an optional index and description.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Ressources
{
    public class Civilite : Entity
    {
        [Required]
        public string ContactTitleLabel { get; set; }

        public string ContactTitleIndex { get; set; }

        public string ContactTitleDecription { get; set; }

        [Required]
        public bool ContactTitleActive { get; set; }
    }
}
