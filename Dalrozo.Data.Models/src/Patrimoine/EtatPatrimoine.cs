/*
 * Labelled patrimony state tagged with an integer patrimony-type mask, like Classification's
 * MasqTypePatrimoine.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class EtatPatrimoine : Entity
    {
        public int MasqTypePatrimoine { get; set; }
        public string Libelle { get; set; }
    }
}
