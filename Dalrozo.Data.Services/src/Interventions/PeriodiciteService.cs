using Dalrozo.Data.Models.Patrimoine;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Works out when a control is next due, by date or by meter reading, from at most two
    /// periodicities. The earlier result wins.
    /// </summary>
    public class PeriodiciteService : Service<Periodicite>, IPeriodiciteService
    {
        /// <summary>
        /// Initialisation d'une nouvelle instance la classe <see cref="PeriodiciteService" />.
        /// </summary>
        /// <param name="dbContext">Le contexte de données.</param>
        public PeriodiciteService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        /// <summary>
        /// Obtient les séquences associés au modèle d'entité.
        /// </summary>
        /// <param name="upsizeTs">Date de mise à jour du client pour récupérer uniquement les sorties modifiées</param>
        /// <returns>Les séquences associés au modèle d'entité.</returns>
        public override IQueryable<Periodicite> Queries(DateTime? upsizeTs = null)
        {
            // On PostgreSQL the rows are loaded and then filtered in memory, so the IQueryable
            // returned here no longer runs against the database.
            if (Context.IsPostgre())
            {
                IDbSet<Periodicite> dbSetReferences = Set();
                if (!upsizeTs.HasValue)
                    return dbSetReferences.ToList().AsQueryable();

                Type t = typeof(Periodicite);
                System.Linq.Expressions.ParameterExpression arg = System.Linq.Expressions.Expression.Parameter(t);
                return dbSetReferences
                    .Where(System.Linq.Expressions.Expression.Lambda<Func<Periodicite, bool>>(
                    GetExpression(new System.Collections.Generic.List<Type>(), null, t, arg, System.Linq.Expressions.Expression.Constant(upsizeTs.Value))
                    , arg)).ToList().AsQueryable();
            }
            else
            {
                return base.Queries(upsizeTs);
            }
        }

        /// <summary>
        /// Retourne la prochaine échéance de controle
        /// </summary>
        /// <param name="controle">Controle/param>
        /// <returns>prochaine échéance de controle</returns>
        public DateTime? GetNextEcheance(Controle controle)
        {
            if (controle == null)
                return null;
            var echeance1 = (DateTime?)null;
            if (controle.Periodicite1Id != null)
            {
                var periodicite1 = Queries().AsNoTracking().FirstOrDefault(p => p.Id == controle.Periodicite1Id);
                if (periodicite1 != null)
                    echeance1 = getNextEcheance(periodicite1, controle);
            }
            var echeance2 = (DateTime?)null;
            if (controle.Periodicite2Id != null)
            {
                var periodicite2 = Queries().AsNoTracking().FirstOrDefault(p => p.Id == controle.Periodicite2Id);
                if (periodicite2 != null)
                    echeance2 = getNextEcheance(periodicite2, controle);
            }

            if (echeance1 == null)
                return echeance2;
            if (echeance2 == null)
                return echeance1;
            // With two periodicities, the control is due at whichever date comes first.
            return (echeance1.Value.CompareTo(echeance2.Value) < 0) ? echeance1 : echeance2;
        }

        /// <summary>
        /// Retourne la prochaine échéance de controle en fonction de la périodicité
        /// et de la dernière échéance.
        /// </summary>
        /// <param name="perdiodicite">Périodicité.</param>
        /// <param name="controle">Controle.</param>
        /// <param name="autoriserDatePassee">Boolean. True si les dates pour la prochaine échéance peuvent être antérieures à la date du jour.</param>
        /// <returns>Prochaine échéance de controle.</returns>
        private DateTime? getNextEcheance(Periodicite perdiodicite, Controle controle, bool? autoriserDatePassee = false)
        {
            var dernierControle = controle.DateDernierControle;
            var nextEcheance = controle.DateProchainControle;
            if (perdiodicite == null || perdiodicite.Valeur == 0)
                return null;
            var startDate = perdiodicite.DateDebut;
            // Unless past dates are allowed, the reference date is moved forward to now, so a new
            // schedule never starts in the past.
            if (!autoriserDatePassee.Value && startDate < DateTime.Now)
                startDate = DateTime.Now;
            // Periode entre la date de début et aujourd'hui
            if (dernierControle == null && perdiodicite.TypePeriodicite == TypePeriodicite.Quotidienne)
                return startDate;

            // Dernier controle nul, on prend la date de début de périodicité
            if (dernierControle == null)
            {
                // Types outside the range Journaliere to ValeurSupplementaire are the calendar
                // patterns. Setting the last control to the day before the start makes the start
                // date itself a candidate; the check first = (startDate == nextEcheance + 1 day)
                // below relies on this.
                if (perdiodicite.TypePeriodicite < TypePeriodicite.Journaliere || perdiodicite.TypePeriodicite > TypePeriodicite.ValeurSupplementaire)
                    dernierControle = Convert.ToDateTime(startDate.AddDays(-1));  // On reduit le nombre de jour pour l'utilisation de GetDate()
                else
                    return nextEcheance; // Prochaine échéance en fonction du compteur ordinaire
            }

            // True when no next date is known or the known one is not after the start, which sends
            // the calendar patterns through their catch-up loop.
            bool nextDateAfterStartDate = nextEcheance == null || nextEcheance <= startDate;
            nextEcheance = nextEcheance == null ? dernierControle : nextEcheance;
            switch (perdiodicite.TypePeriodicite)
            {
                case TypePeriodicite.Journaliere:
                    nextEcheance = Convert.ToDateTime(dernierControle).AddDays(perdiodicite.Valeur);
                    break;
                case TypePeriodicite.HebdomadaireDepuisDernierControle:
                    nextEcheance = Convert.ToDateTime(dernierControle).AddDays(perdiodicite.Valeur * 7);
                    break;
                case TypePeriodicite.MensuelleDepuisDernierControle:
                    nextEcheance = Convert.ToDateTime(dernierControle).AddMonths(perdiodicite.Valeur);
                    break;
                case TypePeriodicite.AnnuelleDepuisDernierControle:
                    nextEcheance = Convert.ToDateTime(dernierControle).AddYears(perdiodicite.Valeur);
                    break;
                case TypePeriodicite.Continue:
                    if (nextDateAfterStartDate && controle.DateProchainControle != null && nextEcheance == startDate)
                        return null;
                    nextEcheance = startDate;
                    break;
                case TypePeriodicite.ValeurUnique:
                case TypePeriodicite.ValeurSupplementaire:
                    return null;
                default:
                    nextEcheance = getNextEcheance(perdiodicite, nextDateAfterStartDate, nextEcheance.Value, startDate);
                    break;
            }

            // A result after DateFin ends the schedule and returns null. A null result passes
            // through this line unchanged.
            return (!perdiodicite.DateFin.HasValue || (nextEcheance <= perdiodicite.DateFin)) ? nextEcheance : null;
        }

        /// <summary>
        /// Retourne la prochaine échéance de controle en fonction de la périodicité,
        /// de la première échéance de contrôle et de la date de début.
        /// </summary>
        /// <param name="perdiodicite">Périodicité.</param>
        /// <param name="past">Boolean. True si la dernière échéance de controle est présente.</param>
        /// <param name="nextEcheance">Dernière échéance de contrôle.</param>
        /// <param name="startDate">Date de début.</param>
        /// <returns>Prochaine échéance de contrôle.</returns>
        private DateTime getNextEcheance(Periodicite periodicite, bool past, DateTime nextEcheance, DateTime startDate)
        {
            if (past)
            {
                // True only on the first computation, when the reference date was set to the day
                // before the start.
                bool first = (startDate == nextEcheance.AddDays(1)); // Première vérification
                int jourDuMois = periodicite.JourDuMois;
                DayOfWeek dayOfWeek = getDayOfWeek(periodicite);
                do
                {
                    switch (periodicite.TypePeriodicite)
                    {
                        case TypePeriodicite.Quotidienne:
                            nextEcheance = nextEcheance.AddDays(periodicite.Valeur);
                            break;
                        case TypePeriodicite.Hebdomadaire:
                            Boolean dayOfWeekIsTrue = false;
                            while (nextEcheance.DayOfWeek != DayOfWeek.Sunday)
                            {
                                nextEcheance = nextEcheance.AddDays(1);
                                if (verifyDayOfWeek(nextEcheance.DayOfWeek, periodicite))
                                {
                                    dayOfWeekIsTrue = true;
                                    break;
                                }
                            }
                            if (!dayOfWeekIsTrue)
                            {
                                // Reaching this branch means the scan stopped on a Sunday. Going
                                // back 6 days lands on the Monday of the target week: one week
                                // ahead on the first run, Valeur weeks ahead after that.
                                nextEcheance = nextEcheance.AddDays((first ? 7 : (periodicite.Valeur * 7)) - 6);
                                for (int i = 1; i < 8; i++)
                                {
                                    if (verifyDayOfWeek(nextEcheance.DayOfWeek, periodicite))
                                        return nextEcheance;
                                    nextEcheance = nextEcheance.AddDays(1);
                                }
                            }
                            return nextEcheance;
                        case TypePeriodicite.Mensuelle:
                            nextEcheance = nextEcheance.AddMonths(periodicite.Valeur);
                            int daysInMonth = DateTime.DaysInMonth(nextEcheance.Year, nextEcheance.Month);
                            // Clamps the day to the length of the month. For example, JourDuMois
                            // 31 in February 2023 gives the 28th.
                            return new DateTime(nextEcheance.Year, nextEcheance.Month, (periodicite.JourDuMois > daysInMonth ? daysInMonth : periodicite.JourDuMois));
                        case TypePeriodicite.Annuelle:
                            if (first)
                            {
                                // The month comes from Valeur and the day from JourDuMois. A day
                                // past the end of that month is clamped to its last day.
                                var dateCheck = new DateTime(nextEcheance.Year, periodicite.Valeur, Math.Min((int)periodicite.JourDuMois, DateTime.DaysInMonth(nextEcheance.Year, periodicite.Valeur))); // periodicite.Valeur = mois concernés

                                if (dateCheck >= startDate)
                                    return dateCheck;
                            }

                            nextEcheance = nextEcheance.AddYears(1);
                            return new DateTime(nextEcheance.Year, periodicite.Valeur, Math.Min((int)periodicite.JourDuMois, DateTime.DaysInMonth(nextEcheance.Year, periodicite.Valeur))); // periodicite.Valeur = mois concernés
                        case TypePeriodicite.Chaque1ET3:
                            if (first)
                            {
                                nextEcheance = getDate(nextEcheance, jourDuMois, dayOfWeek);
                                if (nextEcheance < startDate)
                                    nextEcheance = getDate(nextEcheance.AddMonths(1), jourDuMois, dayOfWeek);
                            }
                            else
                            {
                                nextEcheance = getDate(nextEcheance.AddMonths(periodicite.Valeur), jourDuMois, dayOfWeek);
                            }
                            return nextEcheance;
                        case TypePeriodicite.Chaque1ERDuMoisAAnnuelle:
                            if (first)
                            {
                                // If the target month has already passed in the reference year,
                                // the date moves to next year.
                                if (periodicite.Valeur < nextEcheance.Month) // Passage l'année suivante
                                    nextEcheance = nextEcheance.AddYears(1);
                                nextEcheance = new DateTime(nextEcheance.Year, periodicite.Valeur, 1);
                                nextEcheance = getDate(nextEcheance, jourDuMois, dayOfWeek);
                                if (nextEcheance < startDate.AddDays(-1))
                                    nextEcheance = getDate(nextEcheance.AddYears(1), jourDuMois, dayOfWeek);
                            }
                            else
                            {
                                nextEcheance = getDate(nextEcheance.AddYears(1), jourDuMois, dayOfWeek);
                            }
                            return nextEcheance;
                    }
                } while (nextEcheance <= startDate);
            }
            return nextEcheance;
        }

        /// <summary>
        /// Retourne le premier jour isValue
        /// </summary>
        /// <param name="periodicite">Périodicité</param>
        /// <returns>Jour isValue</returns>
        private DayOfWeek getDayOfWeek(Periodicite periodicite)
        {
            if (periodicite.Lundi)
                return DayOfWeek.Monday;
            if (periodicite.Mardi)
                return DayOfWeek.Tuesday;
            if (periodicite.Mercredi)
                return DayOfWeek.Wednesday;
            if (periodicite.Jeudi)
                return DayOfWeek.Thursday;
            if (periodicite.Vendredi)
                return DayOfWeek.Friday;
            if (periodicite.Samedi)
                return DayOfWeek.Saturday;
            return DayOfWeek.Sunday;
        }

        /// <summary>
        /// Vérification des valeurs booléennes correspondant aux différents jours de la semaine
        /// </summary>
        /// <param name="dayOfWeek">index du jour de la semaine</param>
        /// <param name="periodicite">Périodicité</param>
        /// <returns>Boolean</returns>
        private bool verifyDayOfWeek(DayOfWeek dayOfWeek, Periodicite periodicite)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    if (periodicite.Lundi)
                        return true;

                    break;
                case DayOfWeek.Tuesday:
                    if (periodicite.Mardi)
                        return true;

                    break;
                case DayOfWeek.Wednesday:
                    if (periodicite.Mercredi)
                        return true;

                    break;
                case DayOfWeek.Thursday:
                    if (periodicite.Jeudi)
                        return true;

                    break;
                case DayOfWeek.Friday:
                    if (periodicite.Vendredi)
                        return true;

                    break;
                case DayOfWeek.Saturday:
                    if (periodicite.Samedi)
                        return true;

                    break;
                case DayOfWeek.Sunday:
                    if (periodicite.Dimanche)
                        return true;

                    break;
            }

            return false;
        }

        /// <summary>
        /// Retourne la prochaine échéance de controle en fonction de la périodicité,
        /// de la première échéance de contrôle et de la date de début.
        /// </summary>
        /// <param name="day">La dernière échéance de controle.</param>
        /// <param name="indexOfDayOfWeek">Index du jour de la semaine.</param>
        /// <param name="dayOfWeek">Le jour de la semaine.</param>
        /// <returns>Prochaine échéance de contrôle.</returns>
        private static DateTime getDate(DateTime day, int indexOfDayOfWeek, DayOfWeek dayOfWeek)
        {
            // The nth given weekday of the month. For example, in a month that starts on a
            // Tuesday, the 3rd Friday is the 1st plus 3 days plus 14, which is the 18th. If the
            // index goes past the end of the month, it falls back one week.
            DateTime dt = new DateTime(day.Year, day.Month, 1);
            if (dayOfWeek != dt.DayOfWeek)
                dt = dt.AddDays((7 - Convert.ToInt32(dt.DayOfWeek) + Convert.ToInt32(dayOfWeek)) % 7);
            dt = dt.AddDays((indexOfDayOfWeek - 1) * 7);
            // Compares the year and the month separately, so going from December into January is
            // caught by the year test.
            if (dt.Year > day.Year || dt.Month > day.Month)
                dt = dt.AddDays(-7);
            return dt;
        }

        /// <summary>
        /// Retourne la prochaine meter de controle
        /// </summary>
        /// <param name="controle">Controle/param>
        /// <returns>prochaine meter de controle</returns>
        public int? GetNextMeter(Controle controle)
        {
            var compteur1 = (int?)null;
            if (controle.Periodicite1Id != null)
            {
                var periodicite1 = Queries().AsNoTracking().FirstOrDefault(p => p.Id == controle.Periodicite1Id);
                if (periodicite1 != null)
                    compteur1 = getNextMeter(periodicite1, controle);
            }
            var compteur2 = (int?)null;
            if (controle.Periodicite2Id != null)
            {
                var periodicite2 = Queries().AsNoTracking().FirstOrDefault(p => p.Id == controle.Periodicite2Id);
                if (periodicite2 != null)
                    compteur2 = getNextMeter(periodicite2, controle);
            }
            if (compteur1 == null)
                return compteur2;
            if (compteur2 == null)
                return compteur1;
            // With two meter periodicities, the lower reading wins.
            return (compteur1 < compteur2) ? compteur1 : compteur2;
        }

        /// <summary>
        /// Only the single-value and additional-value types have a meter due. For example, a last
        /// control at 12000 with Valeur 5000 gives 17000. With no last reading, the stored next
        /// reading comes first, then Valeur alone.
        /// </summary>
        public static int? getNextMeter(Periodicite periodicite, Controle controle)
        {
            var dernierControle = controle.CompteurDernierControle;
            var nextMeter = controle.CompteurProchainControle;
            if (periodicite != null && (periodicite.TypePeriodicite == TypePeriodicite.ValeurUnique || periodicite.TypePeriodicite == TypePeriodicite.ValeurSupplementaire))
            {
                if (dernierControle != null)
                    return periodicite.Valeur + Convert.ToInt32(dernierControle);
                else if (nextMeter != null)
                    return nextMeter;
                else
                    return periodicite.Valeur;
            }
            return null;
        }
    }
}
