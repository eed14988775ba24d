/*
 * Recurrence rule for controls, stored as a type, a start date and an optional end date, an
 * interval or month in Valeur, a day or ordinal in JourDuMois, and seven weekday flags. ToString
 * turns the rule into a localized sentence. It first builds a phrase for the rule's type from the
 * resource strings and the private helpers. Then, for every type except the one-off type, it
 * appends a start date and, when one is set, an end date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class Periodicite : Entity
    {
        public TypePeriodicite TypePeriodicite { get; set; }

        public DateTime DateDebut { get; set; }

        public DateTime? DateFin { get; set; }

        /// <summary>
        /// An interval (days, weeks, months, km, hours) or, for the annual rules, a month number 1
        /// to 12.
        /// </summary>
        public int Valeur { get; set; }

        /// <summary>
        /// Day of the month, or 1 to 4 for an ordinal with any other value meaning the last.
        /// </summary>
        public short JourDuMois { get; set; }

        public bool Lundi { get; set; }

        public bool Mardi { get; set; }

        public bool Mercredi { get; set; }

        public bool Jeudi { get; set; }

        public bool Vendredi { get; set; }

        public bool Samedi { get; set; }

        public bool Dimanche { get; set; }

        public string Libelle { get; set; }

        #region private

        /// <summary>
        /// Uses the current UI culture, so day names follow the user's language.
        /// </summary>
        private string GetDayName(DayOfWeek dayOfWeek)
        {
            return CultureInfo.CurrentUICulture.DateTimeFormat.GetDayName(dayOfWeek);
        }

        /// <summary>
        /// Collects the checked days in Monday-to-Sunday order. The names are joined with ", ", and
        /// Strings.Et, padded by spaces, goes before the last name. Example: Monday, Wednesday and
        /// Friday give "Monday, Wednesday" followed by Strings.Et and "Friday". One day gives just
        /// its name, and none gives an empty string.
        /// </summary>
        private string GetDays()
        {
            string days = string.Empty;
            System.Collections.Generic.List<DayOfWeek> daysOfWeek = new System.Collections.Generic.List<DayOfWeek>();

            if (Lundi) { daysOfWeek.Add(DayOfWeek.Monday); }
            if (Mardi) { daysOfWeek.Add(DayOfWeek.Tuesday); }
            if (Mercredi) { daysOfWeek.Add(DayOfWeek.Wednesday); }
            if (Jeudi) { daysOfWeek.Add(DayOfWeek.Thursday); }
            if (Vendredi) { daysOfWeek.Add(DayOfWeek.Friday); }
            if (Samedi) { daysOfWeek.Add(DayOfWeek.Saturday); }
            if (Dimanche) { daysOfWeek.Add(DayOfWeek.Sunday); }

            if (daysOfWeek.Count > 0)
            {
                days = GetDayName(daysOfWeek[0]);
                // The loop stops before the last day, which the next line adds after Strings.Et;
                // with two days the loop body never runs.
                for (var i = 1; i < daysOfWeek.Count - 1; i++)
                {
                    days += ", " + GetDayName(daysOfWeek[i]);
                }
                if (daysOfWeek.Count > 1) { days += string.Format(" {0} {1}", Strings.Et, GetDayName(daysOfWeek[daysOfWeek.Count - 1])); }
            }

            return days;
        }

        /// <summary>
        /// Ordinal word for JourDuMois in lower case, using the current culture's casing. Values 1
        /// to 4 pick their ordinal, and any other value, such as 0 or 5, picks Strings.Dernier.
        /// </summary>
        private string GetXYDuMois()
        {
            string premier;
            switch (JourDuMois)
            {
                case 1: premier = Strings.Premier; break;
                case 2: premier = Strings.Deuxieme; break;
                case 3: premier = Strings.Troisieme; break;
                case 4: premier = Strings.Quatrieme; break;
                default: premier = Strings.Dernier; break;
            }
            return premier.ToLower();
        }

        /// <summary>
        /// Maps the month in Valeur, 2 to 12, to the month phrase. Every other value, including 1,
        /// falls to January.
        /// </summary>
        private string GetDuMoisDe()
        {
            switch (Valeur)
            {
                case 2: return Strings.DeFevrier;
                case 3: return Strings.DeMars;
                case 4: return Strings.DAvril;
                case 5: return Strings.DeMai;
                case 6: return Strings.DeJuin;
                case 7: return Strings.DeJuillet;
                case 8: return Strings.DAout;
                case 9: return Strings.DeSeptembre;
                case 10: return Strings.DOctobre;
                case 11: return Strings.DeNovembre;
                case 12: return Strings.DeDecembre;
                default: return Strings.DeJanvier;
            }
        }

        #endregion

        /// <summary>
        /// Starts empty, so a type that matches no case below yields only the date suffix.
        /// </summary>
        public override string ToString()
        {
            string libelle = string.Empty;
            switch (TypePeriodicite)
            {
                case TypePeriodicite.Annuelle:
                    // Valeur becomes the month of a fixed year-2000 date formatted "MMMM", giving
                    // its name in the current culture. A Valeur outside 1 to 12 makes the DateTime
                    // constructor throw.
                    libelle = string.Format(Strings.PeriodiciteChaqueAnneeLe, JourDuMois, new DateTime(2000, Valeur, 1).ToString("MMMM"));
                    break;
                case TypePeriodicite.Hebdomadaire:
                    // A Valeur above 1 puts the week interval in the phrase next to the days; 1 or
                    // less uses the every-week phrase with the days alone.
                    if (Valeur > 1) { libelle = string.Format(Strings.PeriodiciteToutesLesSemaines, Valeur, GetDays()); }
                    else { libelle = string.Format(Strings.PeriodiciteChaque, GetDays()); }
                    break;
                case TypePeriodicite.Journalière:
                    // Same split for days: Valeur 3 fills the every-x-days phrase with 3, and 1 or
                    // less uses the fixed every-day phrase.
                    if (Valeur > 1) { libelle = string.Format(Strings.PeriodiciteTousLesxJours, Valeur); }
                    else { libelle = Strings.PeriodiciteTousLesJours; }
                    break;
                case TypePeriodicite.Km:
                    libelle = string.Format(Strings.PeriodiciteTousLesxKilometres, Valeur);
                    break;
                case TypePeriodicite.CompteurHoraire:
                    libelle = string.Format(Strings.ToutesLesxHeures, Valeur);
                    break;
                case TypePeriodicite.Mensuelle:
                    // JourDuMois is the day number and Valeur the interval in months. Day 15 with
                    // Valeur 3 fills both slots, while Valeur 1 drops the interval.
                    if (Valeur > 1) { libelle = string.Format(Strings.PeriodiciteLexTousLesyMois, JourDuMois, Valeur); }
                    else { libelle = string.Format(Strings.PeriodiciteLexTousLesMois, JourDuMois); };
                    break;
                case TypePeriodicite.AnnuelleRégénérée:
                    // Each of the four regenerated types prints Valeur followed by a fixed
                    // after-completion phrase in years, weeks, days or months.
                    libelle = string.Format("{0} {1}", Valeur, Strings.PeriodiciteAnneesApresAchevement);
                    break;
                case TypePeriodicite.HebdomadaireRégénérée:
                    libelle = string.Format("{0} {1}", Valeur, Strings.PeriodiciteSemainesApresAchevement);
                    break;
                case TypePeriodicite.JournalièreRégénérée:
                    libelle = string.Format("{0} {1}", Valeur, Strings.PeriodiciteJoursApresAchevement);
                    break;
                case TypePeriodicite.MensuelleRégénérée:
                    libelle = string.Format("{0} {1}", Valeur, Strings.PeriodiciteMoisApresAchevement);
                    break;
                case TypePeriodicite.Ponctuelle:
                    // A one-off rule prints only its start date, and the suffix below is skipped
                    // for it.
                    libelle = string.Format(Strings.PeriodiciteLe, DateDebut);
                    break;
                case TypePeriodicite.MensuelleAvancee:
                    // Combines the ordinal from GetXYDuMois with the checked days, so JourDuMois 2
                    // with Tuesday names the second Tuesday. The month interval is added when
                    // Valeur is above 1.
                    if (Valeur > 1) { libelle = string.Format(Strings.PeriodiciteLexyTousLeszMois, GetXYDuMois(), GetDays(), Valeur); }
                    else { libelle = string.Format(Strings.PeriodiciteLexyTousLesMois, GetXYDuMois(), GetDays()); };
                    break;
                case TypePeriodicite.AnnuelleAvancee:
                    // Takes the month phrase from GetDuMoisDe, which, unlike the plain annual
                    // case, never throws on an out-of-range Valeur.
                    libelle = string.Format(Strings.PeriodiciteLexyDuMoisz, GetXYDuMois(), GetDays(), GetDuMoisDe());
                    break;
            }

            // Every rule except the one-off kind gets its start date in short date format; the end
            // date is added only when it is set.
            if (TypePeriodicite != TypePeriodicite.Ponctuelle)
            {
                libelle += string.Format(" {0} {1:d}", Strings.PeriodiciteACompterDu, DateDebut);

                if (DateFin != null) { libelle += string.Format(" {0} {1:d}", Strings.PeriodiciteJusque, DateFin); }
            }

            return libelle;
        }
    }
}
