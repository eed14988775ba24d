/*
 * Describes a recurrence: its type, a start date and optional end date, a whole-number Valeur, a
 * day of the month, and one activation flag for each weekday.
 */
using System;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(Periodicite))]
    public class PeriodiciteOdataDTO : DTO
    {
        public TypePeriodicite TypePeriodicite { get; set; }

        [Odata("Date de début")]
        public DateTime DateDebut { get; set; }

        /// <summary>
        /// Null when no end date is set.
        /// </summary>
        [Odata("Date de fin")]
        public DateTime? DateFin { get; set; }

        [Odata("Périodicité")]
        public int Valeur { get; set; }

        [Odata("Jour du mois")]
        public short JourDuMois { get; set; }

        /// <summary>
        /// The seven weekday flags are independent, so any combination of days can be active.
        /// </summary>
        [Odata("Active lundi")]
        public bool Lundi { get; set; }

        [Odata("Active mardi")]
        public bool Mardi { get; set; }

        [Odata("Active mercredi")]
        public bool Mercredi { get; set; }

        [Odata("Active jeudi")]
        public bool Jeudi { get; set; }

        [Odata("Active vendredi")]
        public bool Vendredi { get; set; }

        [Odata("Active samedi")]
        public bool Samedi { get; set; }

        [Odata("Active dimanche")]
        public bool Dimanche { get; set; }
    }
}
