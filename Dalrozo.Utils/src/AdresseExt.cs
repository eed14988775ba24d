/*
 * Builds a postal address summary from separate fields. It adds each non-empty part in a fixed
 * order: number with street, second address line, postal code with city, then country. Parts are
 * joined by a newline, or by a single space when retourALaLigne is false, and an empty part adds
 * no separator.
 */
using System;

namespace Dalrozo.Utils
{
    public static class AdresseExt
    {
        public static string FormatAdresseResume(string numero, string adresse1, string adresse2, string code_postal, string ville, string pays, bool retourALaLigne)
        {
            string adresseResume = string.Empty;
            string ligne = string.Empty;

            ligne += numero;
            // Every string argument is read through Length, so each one must be non-null. A null
            // argument throws NullReferenceException.
            if (adresse1.Length > 0)
            {
                // A space is added only when a number came first. Numero "12" and adresse1 "rue X"
                // give "12 rue X", while an empty numero gives "rue X".
                ligne += ligne.Length > 0 ? " " : "";
                ligne += adresse1;
            }

            if (ligne.Length > 0)
            {
                adresseResume += ligne;
            }

            // separateur : saut de ligne, ou espace si affichage sur une ligne (cas des etiquettes)
            string separateurSautLigne= retourALaLigne ? Environment.NewLine : " ";

            if (adresse2.Length > 0)
            {
                // A separator is added only after earlier text, so the summary never starts with a
                // newline or a space.
                adresseResume += (adresseResume.Length > 0 ? separateurSautLigne : "");
                adresseResume += adresse2;
            }

            // ligne is reset and reused for the postal code and city. On one line, "12 rue X" plus
            // "75001" and "Paris" becomes "12 rue X 75001 Paris".
            ligne = string.Empty;
            if (code_postal.Length > 0)
            {
                ligne += code_postal;
            }

            if (ville.Length > 0)
            {
                ligne += ligne.Length > 0 ? " " : "";
                ligne += ville;
            }
            if (ligne.Length > 0)
            {
                adresseResume += (adresseResume.Length > 0 ? separateurSautLigne : "");
                adresseResume += ligne;
            }

            if (pays.Length > 0)
            {
                adresseResume += (adresseResume.Length > 0 ? separateurSautLigne : "");
                adresseResume += pays;
            }

            return adresseResume;
        }
    }
}
