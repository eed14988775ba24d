/*
 * Holds the numbering models. NumerotationExterne stores a format string of ';'-separated entries
 * and exposes read-only properties that re-parse it on every access. Each property pulls out a
 * position or a text for the prefix (PR), suffix (SU), date (AN), counter (CP) or length (LO). All
 * of these parsers rely on the two GetSubString overloads, which return a trimmed slice, or an
 * empty string instead of throwing on short input. Numerotation builds its displayed number from
 * year, month, prefix and last number in ToString. The action classes hold three boolean values
 * per action for a user or a group.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Gestion numerotation saisie externe
    /// </summary>
    public class NumerotationExterne : Entity
    {
        /// <summary>
        /// Type de saisi de la numérotation : Normal, Préfixe ou Suffixe
        /// </summary>
        public TypeNumerotationExterne TypeNumerotationExterne { get; set; }
        /// <summary>
        /// Formaat de la numérotation sous forme CH=Prefixe;AN=AAMM;CP=5
        /// </summary>
        public string FormatNumerotation { get; set; }
        /// <summary>
        /// Libellé
        /// </summary>
        public string Libelle { get; set; }
        /// <summary>
        /// Dernière numérotation
        /// </summary>
        public int DernierNumero { get; set; }
        /// <summary>
        /// Année en cours numérotation
        /// </summary>        
        public short Annee { get; set; }
        /// <summary>
        /// Mois en cours numérotation
        /// </summary>
        public short Mois { get; set; }
        /// <summary>
        /// Compteur de départ
        /// </summary>
        /// 
        public int CompteurInitial { get; set; }
        /// <summary>
        /// Position du préfixe
        /// </summary>
        public short? PosPrefixe
        {
            // Returns the number written right after PR, or null when there is no PR entry or when
            // the code is directly followed by '='. For example, PR3=ABC gives 3 and PR=ABC gives
            // null.
            get
            {
                // Entries are split on ';' only. FormatNumerotation must be non-null, since Split
                // is called on it directly.
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                short? Prefixe = null;
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    // The first two characters, trimmed, form the entry code. An empty entry, such
                    // as the one after a trailing ';', yields an empty string and is skipped by
                    // the next test.
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        // Everything after the code is split on '='. For PR3=ABC this gives 3 and
                        // ABC; for PR=ABC it gives an empty first part and ABC.
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        // -1 stands for an entry with no number between the code and '='.
                        short _Longueur = -1;
                        // Index 2 holds '=' when no number is given. Otherwise the text before the
                        // first '=' is read with Convert.ToInt16, which throws when that text is
                        // not a number.
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            _Longueur = Convert.ToInt16(Par[0]);
                        // The loop never stops at a match, so when there are several PR entries
                        // the last one carrying a number wins.
                        if (Param == "PR" && _Longueur != -1)
                            Prefixe = _Longueur;
                    }
                }
                return Prefixe;
            }
        }
        /// <summary>
        /// Préfixe de la numérotation
        /// </summary>
        public string Prefixe
        {
            // Returns the text after '=' of the last PR entry, with or without a number. PR=ABC
            // and PR3=ABC both give ABC, and without any PR entry the result stays null.
            get
            {
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                string Prefixe = null;
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        short _Longueur = -1;
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            _Longueur = Convert.ToInt16(Par[0]);
                        if (Param == "PR")
                        {
                            // Without a number the value starts at index 3, just past the '=' at
                            // index 2.
                            Prefixe = GetSubString(NumerotationInterne[I], 3);
                            // With a number the '=' sits further along, so the second part of the
                            // split is used instead. For PR12=ABC, index 3 would give 2=ABC, while
                            // the split gives ABC.
                            if (_Longueur != -1)
                                Prefixe = Par[1].ToString();
                        }
                    }
                }
                return Prefixe;
            }
        }
        /// <summary>
        /// Position du suffixe
        /// </summary>
        public short? PosSuffixe
        {
            // Uses the same parse as PosPrefixe for SU entries: SU2=XY gives 2, SU=XY gives null,
            // and the last numbered SU entry wins.
            get
            {
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                short? Suffixe = null;
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        short _Longueur = -1;
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            _Longueur = Convert.ToInt16(Par[0]);
                        if (Param == "SU" && _Longueur != -1)
                            Suffixe = _Longueur;
                    }
                }
                return Suffixe;
            }
        }
        /// <summary>
        /// Suffixe de la numérotation
        /// </summary>
        public string Suffixe
        {
            // Follows the same rule as Prefixe for SU entries: SU=XY and SU2=XY both give XY, and
            // the result is null when no SU entry exists.
            get
            {
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                string Suffixe = null;
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        short _Longueur = -1;
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            _Longueur = Convert.ToInt16(Par[0]);
                        if (Param == "SU")
                        {
                            Suffixe = GetSubString(NumerotationInterne[I], 3);
                            if (_Longueur != -1)
                                Suffixe = Par[1].ToString();
                        }
                    }
                }
                return Suffixe;
            }
        }

        /// <summary>
        /// Position date
        /// </summary>
        public short? PosDate
        {
            // Reads the number after AN the same way as the prefix position. AN2=AAMM gives 2,
            // while AN=AAMM gives null.
            get
            {
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                short? Date = null;
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        short _Longueur = -1;
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            _Longueur = Convert.ToInt16(Par[0]);
                        if (Param == "AN" && _Longueur != -1)
                            Date = _Longueur;
                    }
                }
                return Date;
            }
        }

        /// <summary>
        /// Format date
        /// </summary> 
        public TypeFormatNumerotationExterne TypeFormatNumerotation
        {
            // Only an AN entry that carries a number can set the format, so AN=AAMM leaves the
            // result at Aucun.
            get
            {
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                TypeFormatNumerotationExterne TypeFormat = TypeFormatNumerotationExterne.Aucun;
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        short _Longueur = -1;
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            _Longueur = Convert.ToInt16(Par[0]);
                        if (Param == "AN" && _Longueur != -1)
                        {
                            string Format = GetSubString(NumerotationInterne[I], 3);
                            if (_Longueur != -1)
                                Format = Par[1].ToString();
                            // The value after '=' is compared case-sensitively with four literal
                            // codes, and any other value leaves the current result unchanged. A
                            // later numbered AN entry with a recognised value overwrites an
                            // earlier one.
                            if (Format == "AA")
                                TypeFormat = TypeFormatNumerotationExterne.Anneesur2;
                            if (Format == "AAAA")
                                TypeFormat = TypeFormatNumerotationExterne.Anneesur4;
                            if (Format == "AAMM")
                                TypeFormat = TypeFormatNumerotationExterne.AnneeMois;
                            if (Format == "NAT2")
                                TypeFormat = TypeFormatNumerotationExterne.NaturePatrimoine;
                        }
                    }
                }
                return TypeFormat;
            }
        }

        /// <summary>
        /// Position du compteur
        /// </summary>
        public short? PosCompteur
        {
            // Reads the counter position from CP entries. CP5 gives 5, while CP=5 gives null,
            // because a '=' at index 2 marks the entry as having no number.
            get
            {
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                short? Compteur = null;
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        short _Longueur = -1;
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            _Longueur = Convert.ToInt16(Par[0]);
                        if (Param == "CP" && _Longueur != -1)
                            Compteur = _Longueur;
                    }
                }
                return Compteur;
            }
        }
        /// <summary>
        /// Longueur de la numérotation
        /// </summary>
        public int Longueur
        {
            // Unlike the other properties, this one reads the value of an LO entry from index 3
            // onward. LO=12 gives 12, but LO12 gives 2 because index 3 skips the first digit.
            get
            {
                // 0 is returned when there is no LO entry, or when every LO value fails to
                // convert.
                int Longueur = 0;
                string[] NumerotationInterne = FormatNumerotation.Split(';');
                for (int I = 0; I < NumerotationInterne.Length; I++)
                {
                    string Param = GetSubString(NumerotationInterne[I], 0, 2);
                    if (Param.Trim().Length > 0)
                    {
                        string[] Par = GetSubString(NumerotationInterne[I], 2).Split('=');
                        if (GetSubString(NumerotationInterne[I], 2, 1) != "=")
                            Convert.ToInt16(Par[0]);
                        if (Param == "LO")
                        {
                            string _Longueur = GetSubString(NumerotationInterne[I], 3);
                            // The empty catch makes a non-numeric value such as LO=ab leave
                            // Longueur at 0 or at the value of an earlier LO entry, instead of
                            // failing the getter.
                            try
                            {
                                Longueur = Convert.ToInt32(_Longueur);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                return Longueur;
            }
        }
        /// <summary>
        /// Récupère une sous chaîne débutant en début et de longueur l
        /// </summary>
        /// <param name="S">chaîne initiale</param>
        /// <param name="Debut">debut de la souschaîne</param>
        /// <returns>sous chaîne</returns>
        public string GetSubString(string S, int Debut)
        {
            // A length of 0 tells the three-argument overload to take everything from Debut to the
            // end of the string.
            return GetSubString(S, Debut, 0);
        }

        /// <summary>
        /// Récupère une sous chaîne débutant en début et de longueur l
        /// </summary>
        /// <param name="S">chaîne initiale</param>
        /// <param name="Debut">debut de la souschaîne</param>
        /// <param name="Longueur">longueur de la souschaîne</param>
        /// <returns>sous chaîne</returns>
        public string GetSubString(string S, int Debut, int Longueur)
        {
            // Any exception, for example from a null S or a negative Debut, is swallowed, and the
            // method then returns an empty string.
            try
            {
                // With a length of 0, a Debut at or past the end gives an empty string, so
                // GetSubString("PR", 2) is empty.
                if (Longueur == 0)
                {
                    if (S.Length > Debut)
                        return S.Substring(Debut).Trim();
                    else
                        return string.Empty;
                }
                else
                    if (S.Length >= Debut + Longueur)
                    return S.Substring(Debut, Longueur).Trim();
                else
                        if (S.Length < Debut + Longueur && S.Length > Debut)
                    return S.Substring(Debut).Trim();
            }
            catch
            {
            }
            // Also reached when a fixed-length slice starts at or past the end, as with ("PR", 2,
            // 1), which the parsers then read as "no '=' at index 2". A fixed length that only
            // partly fits is cut to what remains: ("X", 0, 2) gives X.
            return string.Empty;
        }
    }

    /// <summary>
    /// Séquence de numérotation
    /// </summary>
    public class Sequence : Entity
    {
        /// <summary>
        /// Libellé
        /// </summary>
        public string Libelle { get; set; }
        /// <summary>
        /// Dernier numéro attribué
        /// </summary>
        public int DernierNumero { get; set; }
    }

    /// <summary>
    /// Numérotation interne
    /// </summary>
    public class Numerotation : Entity
    {
        /// <summary>
        /// Libellé
        /// </summary>
        public string Libelle { get; set; }
        /// <summary>
        /// Dernier numéro attribué
        /// </summary>
        public int DernierNumero { get; set; }
        /// <summary>
        /// Année en cours
        /// </summary>
        public int Annee { get; set; }
        /// <summary>
        /// Mois en cours
        /// </summary>
        public int Mois { get; set; }
        /// <summary>
        /// Préfixe
        /// </summary>
        public string Prefix { get; set; }
        /// <summary>
        /// Longueur du numéro
        /// </summary>
        public short LongueurNumero { get; set; }
        /// <summary>
        /// Type de numérotation
        /// </summary>
        public TypeNumerotation TypeNumerotation { get; set; }

        /// <summary>
        /// Numéro formaté
        /// </summary>
        public override string ToString()
        {
            // The format is built at run time so that the D specifier pads DernierNumero with
            // zeros to the configured width. D never truncates, so a larger number simply comes
            // out longer.
            string format;
            // AnneeNumero drops the month and widens the number by two digits, keeping the total
            // length of the year-month-number layout. With LongueurNumero 4 the format is
            // {0}{2:D6} instead of {0}{1:00}{2:D4}.
            if (TypeNumerotation == TypeNumerotation.AnneeNumero)
                format = "{0}{2:D" + (LongueurNumero + 2) + "}";
            else
                format = "{0}{1:00}{2:D" + LongueurNumero + "}";
            // The year is padded to four digits, so 12 becomes 0012.
            string annee = Annee.ToString("0000");
            // With no prefix the start is the full four-digit year. With a prefix it is the prefix
            // followed by the last two digits of the year, so prefix BT and year 12 give BT12.
            string debut = string.IsNullOrEmpty(Prefix)
                ? annee
                : (Prefix + "_").Substring(0, Prefix.Length) + annee.Substring(2, 2);
            // Mois is passed as argument 1 but is unused by the AnneeNumero format. Prefix BT,
            // year 12, month 3, number 45 and length 4 give BT12030045, or BT12000045 for
            // AnneeNumero.
            return string.Format(format, debut, Mois, DernierNumero);
        }
    }

    /// <summary>
    /// Autorisation qu'a un utilisateur d'effectuer une action quelconque
    /// </summary>
    public class UtilisateurAction : UtilisateurActionBase
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
    }

    /// <summary>
    /// KnownType lets data contract serialization accept GroupeAction and UtilisateurAction
    /// wherever this abstract base type is declared.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(GroupeAction))]
    [System.Runtime.Serialization.KnownType(typeof(UtilisateurAction))]
    /// <summary>
    /// Permet de savoir si l'utilisateur/groupe a les droits de valider une action
    /// </summary>
    public abstract class UtilisateurActionBase : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant de l'action concernée
        /// </summary>
        public int ActionId { get; set; }
        /// <summary>
        /// Action accomplie
        /// </summary>
        public virtual Action Action { get; set; }
        /// <summary>
        /// Valeur 1 de l'action accomplie
        /// </summary>
        public bool Valeur1 { get; set; }
        /// <summary>
        /// Valeur 2 de l'action accomplie
        /// </summary>
        public bool Valeur2 { get; set; }
        /// <summary>
        /// Valeur 3 de l'action accomplie
        /// </summary>
        public bool Valeur3 { get; set; }
    }
}
