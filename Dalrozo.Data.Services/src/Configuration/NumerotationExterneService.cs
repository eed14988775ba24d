/*
 * Builds external numbers from a configuration row for each type: a prefix, a date part, a counter
 * and a suffix, placed in the order set by four position fields. GetNextNumber first moves the
 * stored counter on, restarting it from the initial counter when the year or month changes for the
 * formats that depend on them, and saves it. It then checks the full length against the configured
 * length and pads the counter with zeros to fill it. DoesNumerotationExterneExist tells whether a
 * row exists for a type.
 */
#region Usings
using System.Linq;
using System;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Utils;
using System.Data.Entity;
#endregion

namespace Dalrozo.Data.Services.Configuration
{
    public class NumerotationExterneService : Data.Numbering.INumerotationExterneService
    {

        /// <summary>
        /// The short argument is cast to the enum so it can be compared with the stored type.
        /// </summary>
        public bool DoesNumerotationExterneExist(IDalrozoDbContext dalrozoDbContext, short typeNumerotationExterne)
        {
            return dalrozoDbContext.Set<NumerotationExterne>().Where(x => x.TypeNumerotationExterne == (TypeNumerotationExterne)typeNumerotationExterne).FirstOrDefault() != null;
        }

        public string GetNextNumber(IDalrozoDbContext dalrozoDbContext, short typeNumerotationExterne, DateTime currentDateTime, string libelleNaturePatrimoine = null)
        {

            // The untracked copy comes straight from the database. The increment below therefore
            // starts from the stored counter, not from a value the tracked entity may already
            // hold.
            var lastVersionNumerotationExterne = dalrozoDbContext.Set<NumerotationExterne>().AsNoTracking().Where(x => x.TypeNumerotationExterne == (TypeNumerotationExterne)typeNumerotationExterne).FirstOrDefault();
            var numerotationexterne = dalrozoDbContext.Set<NumerotationExterne>().Where(x => x.TypeNumerotationExterne == (TypeNumerotationExterne)typeNumerotationExterne).FirstOrDefault();
            int dernierNumeroInt = numerotationexterne.CompteurInitial;
            #region MILLENNIUM-4713 Format numérotation externe
            DateTime currentDate = currentDateTime;
            var mois = Convert.ToInt16(currentDate.Month);
            var annee = Convert.ToInt16(currentDate.Year);
            // Year-based formats restart at CompteurInitial when the stored year differs from the
            // current one, for example stored 2023 and called in 2024. ANNEE_MOIS restarts when
            // the month number differs.
            if (!numerotationexterne.Annee.Equals(annee) && (numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_ANNEE || numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE))
            {
                dernierNumeroInt = numerotationexterne.CompteurInitial;
            }
            else if (!numerotationexterne.Mois.Equals(mois) && numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_MOIS)
            {
                dernierNumeroInt = numerotationexterne.CompteurInitial;
            }
            else
            {
                // Otherwise the counter goes on from the stored value, so a stored 41 gives 42.
                dernierNumeroInt = lastVersionNumerotationExterne.DernierNumero + 1;
            }

            numerotationexterne.Annee = annee;
            numerotationexterne.Mois = mois;
            numerotationexterne.DernierNumero = dernierNumeroInt;

            // The counter is saved before formatting, so a number whose formatted length is too
            // long has still been used up.
            dalrozoDbContext.SaveChanges();

            #endregion
            // Adds up the length of every fixed part: the prefix, the date part chosen by the
            // format (two letters for ANNEE_NP), and the suffix.
            var StringValueLength = ((string.IsNullOrEmpty(numerotationexterne.Prefixe) ? string.Empty : numerotationexterne.Prefixe)
                + ((numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_ANNEE) ? annee.ToString().GetSubString(2, 2) : string.Empty)
                + ((numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE) ? annee.ToString() : string.Empty)
                + ((numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_MOIS) ? annee.ToString().GetSubString(2, 2) + mois.ToString().PadLeft(2, '0') : string.Empty)
            + ((numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_NP) ? "NC" : string.Empty)
                + (string.IsNullOrEmpty(numerotationexterne.Suffixe) ? string.Empty : numerotationexterne.Suffixe)).Length;


            // The fixed parts plus the unpadded counter may not be longer than Longueur, or 15
            // when Longueur is zero or less. For example, prefix "FA" and a four-digit year (6
            // characters) with counter 123 under Longueur 8 gives 9 > 8, so the result is empty.
            if (StringValueLength + dernierNumeroInt.ToString().Length > (numerotationexterne.Longueur <= 0 ? 15 : numerotationexterne.Longueur))
            {
                return string.Empty;
            }

            var dernierNumero = dernierNumeroInt.ToString();

            if (numerotationexterne.Longueur > 0)
            {
                // A custom format of (Longueur minus fixed length) zeros pads the counter. For
                // example, Longueur 10 with fixed length 6 turns 42 into 0042.
                dernierNumero = dernierNumeroInt.ToString(new string('0', numerotationexterne.Longueur - StringValueLength));
            }
            var str2 = "";
            // Positions 1 to 4 are visited in order. Each slot takes the first part whose position
            // matches, checked as suffix, date, counter, then prefix. A part whose position is
            // outside 1 to 4 is left out.
            for (int i = 1; i <= 4; i++)
            {
                if (numerotationexterne.PosSuffixe == i)
                {
                    str2 += string.IsNullOrEmpty(numerotationexterne.Suffixe) ? string.Empty : numerotationexterne.Suffixe;
                }
                else if (numerotationexterne.PosDate == i)
                {
                    if (numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_NP)
                    {
                        var libelle_np = "NC";
                        // The date slot takes the first two letters of the label given. It falls
                        // back to NC when the label is missing or shorter than two characters,
                        // which matches the two characters counted in the length check.
                        if (!string.IsNullOrEmpty(libelleNaturePatrimoine) && libelleNaturePatrimoine.Length > 1)
                            libelle_np = libelleNaturePatrimoine.Substring(0, 2);
                        str2 += libelle_np;
                    }
                    else
                    {
                        str2 += ((numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_ANNEE) ? annee.ToString().GetSubString(2, 2) : string.Empty)
                             + ((numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE) ? annee.ToString() : string.Empty)
                             + ((numerotationexterne.TypeFormatNumerotation == TypeFormatNumerotationExterne.ANNEE_MOIS) ? annee.ToString().GetSubString(2, 2) + mois.ToString().PadLeft(2, '0') : string.Empty);
                    }
                }
                else if (numerotationexterne.PosCompteur == i)
                {
                    str2 += dernierNumero.ToString();
                }
                else if (numerotationexterne.PosPrefixe == i)
                {
                    str2 += string.IsNullOrEmpty(numerotationexterne.Prefixe) ? string.Empty : numerotationexterne.Prefixe;
                }
            }
            return str2;
        }
    }
}
