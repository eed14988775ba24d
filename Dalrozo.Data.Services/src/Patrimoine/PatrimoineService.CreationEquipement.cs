/*
 * Creates a new asset record from a nature code, a type code, a number prefix and a pair of
 * coordinates, as one of three entity kinds: a Batiment, an EspaceVert or a Voirie. The method
 * looks up the nature first and returns null if none is found. It then derives a padded asset
 * number and takes the path for the chosen kind. Each path builds the entity with its flags, label
 * and three characteristic values (number, X, Y) and saves once. After that save it reads the
 * entity's Id, adds an assignment, one or two addresses and a dotted code built from that Id, and
 * saves again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SqlClient;

using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<global::Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Returns the new Batiment, EspaceVert or Voirie, or null when codeNaturePatrimoine
        /// matches no nature. The work is written in two SaveChanges calls, not one. An exception
        /// between them leaves the entity and its characteristic values stored, but without their
        /// assignment, address links or CodeComplet. coordonneeX and coordonneeY are stored
        /// unchanged as numeric characteristic values, with no range check.
        /// </summary>
        public PatrimoineEquipement CreateEquipement(
            int codeTypePatrimoine,
            int codeNaturePatrimoine,
            string prefix,
            decimal coordonneeX,
            decimal coordonneeY
            )
        {
            // The nature is fetched before anything is added to the context, so a missing nature
            // exits with nothing pending to save.
            NaturePatrimoine naturePatrimoine = NaturePatrimoineService.GetById(codeNaturePatrimoine);
            // Equipement is the fallback. Any code other than 2 or 4, such as 0 or 3, leaves this
            // value in place and produces a Batiment.
            TypePatrimoine typePatrimoine = TypePatrimoine.Equipement;

            if (naturePatrimoine == null)
            {
                return null;
            }

            if (codeTypePatrimoine == 1)
            {
                typePatrimoine = TypePatrimoine.Equipement;
            }
            else if (codeTypePatrimoine == 2)
            {
                typePatrimoine = TypePatrimoine.EspaceVert;
            }
            else if (codeTypePatrimoine == 4)
            {
                typePatrimoine = TypePatrimoine.Voirie;
            }

            // The number is the prefix followed by GetMaxNumber's result plus one, left-padded
            // with zeros to five digits. For prefix "EQ" and a result of 41 this gives "EQ00042".
            // PadLeft never truncates, so a result of 99999 gives "EQ100000" with six digits. The
            // same string is stored in NumeroPatrimoine1, used in the label and saved as a text
            // characteristic.
            string numeroPatrimoine = prefix + (GetMaxNumber(typePatrimoine, codeNaturePatrimoine, prefix) + 1).ToString().PadLeft(5, '0');
            if (typePatrimoine == TypePatrimoine.Equipement)
            {
                // Adding through Set<Batiment>() makes the context track the new entity. The
                // objects later attached to its navigation collections are then included when
                // SaveChanges runs. CodeTypeEquipement is 0 on this path, while the EspaceVert and
                // Voirie paths use 1 and 2.
                Models.Patrimoine.Batiment newBatiment = Set<Models.Patrimoine.Batiment>().Add(new Models.Patrimoine.Batiment());
                newBatiment.NumeroPatrimoine1 = numeroPatrimoine;
                newBatiment.Affiche = true;
                newBatiment.Archivage = false;
                newBatiment.Autorise = true;
                newBatiment.CodeTypeEquipement = 0;
                // DateTime.Now gives local time and is read again at each use. DateEntree, the
                // DateReleve values and DateDebut can therefore differ by a few ticks.
                newBatiment.DateEntree = DateTime.Now;
                newBatiment.SommeLargeursEnfants = false;
                newBatiment.SommeLongueursEnfants = false;
                newBatiment.SommeSurfacesEnfants = false;
                newBatiment.NombreDElement = 1;
                newBatiment.SommeNombreDElementsEnfants = false;
                newBatiment.NaturePatrimoineId = naturePatrimoine.Id;
                newBatiment.NaturePatrimoine = naturePatrimoine;
                // The label joins a resource string, " - " and the asset number. LibelleComplet
                // starts out as the same text.
                newBatiment.Libelle = Strings.NouveauBatiment + " - " + numeroPatrimoine;
                newBatiment.LibelleComplet = newBatiment.Libelle;
                newBatiment.Observations = Strings.CreeDepuisLeSIG;
                // The icon is copied only when the nature defines one. Otherwise CodeIcone keeps
                // the value the new entity was constructed with.
                if (naturePatrimoine.CodeIcone.HasValue)
                {
                    newBatiment.CodeIcone = naturePatrimoine.CodeIcone.Value;
                }


                // Characteristic 107 receives the asset number as text, and 182 and 183 below
                // receive the X and Y coordinates as numbers. FirstOrDefault yields null if a row
                // is absent. CaracteristiqueId is still set to the literal id in that case.
                Models.Commun.Caracteristique cNumPatrimoine = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 107);
                EquipementValeurCaracteristique newEvc = Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());
                newEvc.Caracteristique = cNumPatrimoine;
                newEvc.CaracteristiqueId = 107;
                newEvc.DateReleve = DateTime.Now;
                // PatrimoineId is read before the first SaveChanges. The value is also added to
                // newBatiment.Caracteristiques, which relates it to the entity through the
                // navigation collection.
                newEvc.PatrimoineId = newBatiment.Id;
                newEvc.ValeurTexte = numeroPatrimoine;
                // Assigning a fresh list replaces any collection the new entity held. These three
                // values are then the only characteristics attached here.
                newBatiment.Caracteristiques = new List<EquipementValeurCaracteristique>();
                newBatiment.Caracteristiques.Add(newEvc);

                Models.Commun.Caracteristique cCoordonneeX = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 182);
                EquipementValeurCaracteristique newEvcCoordonneeX = Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());
                newEvcCoordonneeX.Caracteristique = cCoordonneeX;
                newEvcCoordonneeX.CaracteristiqueId = 182;
                newEvcCoordonneeX.DateReleve = DateTime.Now;
                newEvcCoordonneeX.PatrimoineId = newBatiment.Id;
                newEvcCoordonneeX.ValeurNumerique = coordonneeX;
                newBatiment.Caracteristiques.Add(newEvcCoordonneeX);

                Models.Commun.Caracteristique cCoordonneeY = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 183);
                EquipementValeurCaracteristique newEvcCoordonneeY = Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());
                newEvcCoordonneeY.Caracteristique = cCoordonneeY;
                newEvcCoordonneeY.CaracteristiqueId = 183;
                newEvcCoordonneeY.DateReleve = DateTime.Now;
                newEvcCoordonneeY.PatrimoineId = newBatiment.Id;
                newEvcCoordonneeY.ValeurNumerique = coordonneeY;
                newBatiment.Caracteristiques.Add(newEvcCoordonneeY);

                // This first save writes the entity and its characteristic values. The Id used
                // below for the assignment, the address link and CodeComplet is read after this
                // point.
                Context.SaveChanges();

                // A single assignment is created at level 1, with quantity 1, Desinvestissement
                // false and starting now. Its only link to the entity is the Affectations list set
                // just below.
                PatrimoineAffectation newAffectation = Set<PatrimoineAffectation>().Add(new PatrimoineAffectation());
                newAffectation.PatrimoineId = newBatiment.Id;
                newAffectation.Patrimoine = newBatiment;
                newAffectation.DateDebut = DateTime.Now;
                newAffectation.Quantite = 1;
                newAffectation.Desinvestissement = false;
                newAffectation.Niveau = 1;
                newBatiment.Affectations = new List<PatrimoineAffectation>();
                newBatiment.Affectations.Add(newAffectation);

                // The address row is added with nothing set but CodeTypeAdresse 5. An EspaceVert
                // uses 6, and a Voirie uses 7 and 8. PatrimoineAdresse is not added to a set
                // directly. It reaches the context through newBatiment.Adresses.
                Models.References.Adresse newAdresse = Set<Models.References.Adresse>().Add(new Models.References.Adresse());
                newAdresse.CodeTypeAdresse = 5;
                PatrimoineAdresse newPatrimoineAdresse = new PatrimoineAdresse();
                newPatrimoineAdresse.AdresseId = newAdresse.Id;
                newPatrimoineAdresse.Adresse = newAdresse;
                newPatrimoineAdresse.PatrimoineId = newBatiment.Id;
                newPatrimoineAdresse.Patrimoine = newBatiment;
                newBatiment.Adresses = new List<PatrimoineAdresse>();
                newBatiment.Adresses.Add(newPatrimoineAdresse);

                // CodeComplet wraps the Id in dots, so Id 1234 gives ".1234.". AffectationCourante
                // must resolve to an object here. If it is null this line throws, and the first
                // save has already committed the entity and its characteristic values.
                newBatiment.AffectationCourante.CodeComplet = "." + newBatiment.Id.ToString() + ".";
                // The second save writes the assignment, the address, the address link and
                // CodeComplet.
                Context.SaveChanges();

                // The returned entity is the instance tracked by this service's context, with the
                // Id assigned by the first save.
                return newBatiment;
            }
            else if (typePatrimoine == TypePatrimoine.EspaceVert)
            {
                // Follows the same sequence as the Batiment path, with CodeTypeEquipement 1,
                // characteristics 203, 207 and 208, and address type 6.
                Models.Patrimoine.EspaceVert newEspaceVert = Set<Models.Patrimoine.EspaceVert>().Add(new Models.Patrimoine.EspaceVert());
                newEspaceVert.NumeroPatrimoine1 = numeroPatrimoine;
                newEspaceVert.Affiche = true;
                newEspaceVert.Archivage = false;
                newEspaceVert.Autorise = true;
                newEspaceVert.CodeTypeEquipement = 1;
                newEspaceVert.DateEntree = DateTime.Now;
                newEspaceVert.SommeLargeursEnfants = false;
                newEspaceVert.SommeLongueursEnfants = false;
                newEspaceVert.SommeSurfacesEnfants = false;
                newEspaceVert.NombreDElement = 1;
                newEspaceVert.SommeNombreDElementsEnfants = false;
                newEspaceVert.NaturePatrimoineId = naturePatrimoine.Id;
                newEspaceVert.NaturePatrimoine = naturePatrimoine;
                newEspaceVert.Libelle = Strings.NouvelEspaceVert + " - " + numeroPatrimoine;
                newEspaceVert.LibelleComplet = newEspaceVert.Libelle;
                newEspaceVert.Observations = Strings.CreeDepuisLeSIG;
                if (naturePatrimoine.CodeIcone.HasValue)
                {
                    newEspaceVert.CodeIcone = naturePatrimoine.CodeIcone.Value;
                }


                Models.Commun.Caracteristique cNumPatrimoine = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 203);
                // Here the characteristic values and the assignment are created with new rather
                // than Set().Add. They enter the context only by being reachable from the tracked
                // newEspaceVert through its collections.
                EquipementValeurCaracteristique newEvc = new EquipementValeurCaracteristique();
                newEvc.Caracteristique = cNumPatrimoine;
                newEvc.CaracteristiqueId = 203;
                newEvc.DateReleve = DateTime.Now;
                newEvc.PatrimoineId = newEspaceVert.Id;
                newEvc.ValeurTexte = numeroPatrimoine;
                newEspaceVert.Caracteristiques = new List<EquipementValeurCaracteristique>();
                newEspaceVert.Caracteristiques.Add(newEvc);

                // Characteristics 207 and 208 receive the X and Y coordinates. As on the Batiment
                // path, the literal id is stored even if the lookup returns null.
                Models.Commun.Caracteristique cCoordonneeX = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 207);
                EquipementValeurCaracteristique newEvcCoordonneeX = new EquipementValeurCaracteristique();
                newEvcCoordonneeX.Caracteristique = cCoordonneeX;
                newEvcCoordonneeX.CaracteristiqueId = 207;
                newEvcCoordonneeX.DateReleve = DateTime.Now;
                newEvcCoordonneeX.PatrimoineId = newEspaceVert.Id;
                newEvcCoordonneeX.ValeurNumerique = coordonneeX;
                newEspaceVert.Caracteristiques.Add(newEvcCoordonneeX);

                Models.Commun.Caracteristique cCoordonneeY = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 208);
                EquipementValeurCaracteristique newEvcCoordonneeY = new EquipementValeurCaracteristique();
                newEvcCoordonneeY.Caracteristique = cCoordonneeY;
                newEvcCoordonneeY.CaracteristiqueId = 208;
                newEvcCoordonneeY.DateReleve = DateTime.Now;
                newEvcCoordonneeY.PatrimoineId = newEspaceVert.Id;
                newEvcCoordonneeY.ValeurNumerique = coordonneeY;
                newEspaceVert.Caracteristiques.Add(newEvcCoordonneeY);

                // The first save must come before the Id is read for the assignment, the address
                // link and CodeComplet below.
                Context.SaveChanges();

                PatrimoineAffectation newAffectation = new PatrimoineAffectation();
                newAffectation.PatrimoineId = newEspaceVert.Id;
                newAffectation.Patrimoine = newEspaceVert;
                newAffectation.DateDebut = DateTime.Now;
                newAffectation.Quantite = 1;
                newAffectation.Desinvestissement = false;
                newAffectation.Niveau = 1;
                newEspaceVert.Affectations = new List<PatrimoineAffectation>();
                newEspaceVert.Affectations.Add(newAffectation);

                // Address type 6 distinguishes this EspaceVert address from the Batiment (5) and
                // Voirie (7, 8) addresses.
                Models.References.Adresse newAdresse = Set<Models.References.Adresse>().Add(new Models.References.Adresse());
                newAdresse.CodeTypeAdresse = 6;
                PatrimoineAdresse newPatrimoineAdresse = new PatrimoineAdresse();
                newPatrimoineAdresse.AdresseId = newAdresse.Id;
                newPatrimoineAdresse.Adresse = newAdresse;
                newPatrimoineAdresse.PatrimoineId = newEspaceVert.Id;
                newPatrimoineAdresse.Patrimoine = newEspaceVert;
                newEspaceVert.Adresses = new List<PatrimoineAdresse>();
                newEspaceVert.Adresses.Add(newPatrimoineAdresse);

                // Builds the dotted code from the saved Id, for example ".57." for Id 57. It
                // throws if AffectationCourante is null, and the entity remains stored from the
                // first save.
                newEspaceVert.AffectationCourante.CodeComplet = "." + newEspaceVert.Id.ToString() + ".";
                Context.SaveChanges();

                return newEspaceVert;
            }
            else if (typePatrimoine == TypePatrimoine.Voirie)
            {
                // Follows the same sequence again, with CodeTypeEquipement 2 and characteristics
                // 304, 308 and 309. It differs from the other two paths by creating the
                // Affectations list before the first save and by linking two addresses.
                Models.Patrimoine.Voirie newVoirie = Set<Models.Patrimoine.Voirie>().Add(new Models.Patrimoine.Voirie());
                newVoirie.NumeroPatrimoine1 = numeroPatrimoine;
                newVoirie.Affiche = true;
                newVoirie.Archivage = false;
                newVoirie.Autorise = true;
                newVoirie.CodeTypeEquipement = 2;
                newVoirie.DateEntree = DateTime.Now;
                newVoirie.SommeLargeursEnfants = false;
                newVoirie.SommeLongueursEnfants = false;
                newVoirie.SommeSurfacesEnfants = false;
                newVoirie.NombreDElement = 1;
                newVoirie.SommeNombreDElementsEnfants = false;
                newVoirie.NaturePatrimoineId = naturePatrimoine.Id;
                newVoirie.NaturePatrimoine = naturePatrimoine;
                newVoirie.Libelle = Strings.NouvelleVoirie + " - " + numeroPatrimoine;
                newVoirie.LibelleComplet = newVoirie.Libelle;
                newVoirie.Observations = Strings.CreeDepuisLeSIG;
                if (naturePatrimoine.CodeIcone.HasValue)
                {
                    newVoirie.CodeIcone = naturePatrimoine.CodeIcone.Value;
                }


                // Characteristic 304 holds the asset number as text, and 308 and 309 below hold
                // the coordinates as numbers.
                Models.Commun.Caracteristique cNumPatrimoine = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 304);
                EquipementValeurCaracteristique newEvc = new EquipementValeurCaracteristique();
                newEvc.Caracteristique = cNumPatrimoine;
                newEvc.CaracteristiqueId = 304;
                newEvc.DateReleve = DateTime.Now;
                newEvc.PatrimoineId = newVoirie.Id;
                newEvc.ValeurTexte = numeroPatrimoine;
                newVoirie.Caracteristiques = new List<EquipementValeurCaracteristique>();
                newVoirie.Caracteristiques.Add(newEvc);

                Models.Commun.Caracteristique cCoordonneeX = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 308);
                EquipementValeurCaracteristique newEvcCoordonneeX = new EquipementValeurCaracteristique();
                newEvcCoordonneeX.Caracteristique = cCoordonneeX;
                newEvcCoordonneeX.CaracteristiqueId = 308;
                newEvcCoordonneeX.DateReleve = DateTime.Now;
                newEvcCoordonneeX.PatrimoineId = newVoirie.Id;
                newEvcCoordonneeX.ValeurNumerique = coordonneeX;
                newVoirie.Caracteristiques.Add(newEvcCoordonneeX);

                Models.Commun.Caracteristique cCoordonneeY = Set<Models.Commun.Caracteristique>().FirstOrDefault(x => x.Id == 309);
                EquipementValeurCaracteristique newEvcCoordonneeY = new EquipementValeurCaracteristique();
                newEvcCoordonneeY.Caracteristique = cCoordonneeY;
                newEvcCoordonneeY.CaracteristiqueId = 309;
                newEvcCoordonneeY.DateReleve = DateTime.Now;
                newEvcCoordonneeY.PatrimoineId = newVoirie.Id;
                newEvcCoordonneeY.ValeurNumerique = coordonneeY;
                newVoirie.Caracteristiques.Add(newEvcCoordonneeY);
                // The empty Affectations list exists at the first save. The assignment is appended
                // to it afterwards and written by the second save.
                newVoirie.Affectations = new List<PatrimoineAffectation>();

                // After this save newVoirie.Id is the value copied into the assignment, both
                // address links and CodeComplet.
                Context.SaveChanges();

                PatrimoineAffectation newAffectation = new PatrimoineAffectation();
                newAffectation.PatrimoineId = newVoirie.Id;
                newAffectation.Patrimoine = newVoirie;
                newAffectation.DateDebut = DateTime.Now;
                newAffectation.Quantite = 1;
                newAffectation.Desinvestissement = false;
                newAffectation.Niveau = 1;
                newVoirie.Affectations.Add(newAffectation);

                // Two addresses are linked: type 7 for newAdresseDebut and type 8 for
                // newAdresseFin. Both go into the single Adresses list created below. Only the
                // first one creates that list, so the second Add must follow it.
                Models.References.Adresse newAdresseDebut = Set<Models.References.Adresse>().Add(new Models.References.Adresse());
                newAdresseDebut.CodeTypeAdresse = 7;
                PatrimoineAdresse newPatrimoineAdresseDebut = new PatrimoineAdresse();
                newPatrimoineAdresseDebut.AdresseId = newAdresseDebut.Id;
                newPatrimoineAdresseDebut.Adresse = newAdresseDebut;
                newPatrimoineAdresseDebut.PatrimoineId = newVoirie.Id;
                newPatrimoineAdresseDebut.Patrimoine = newVoirie;
                newVoirie.Adresses = new List<PatrimoineAdresse>();
                newVoirie.Adresses.Add(newPatrimoineAdresseDebut);

                Models.References.Adresse newAdresseFin = Set<Models.References.Adresse>().Add(new Models.References.Adresse());
                newAdresseFin.CodeTypeAdresse = 8;
                PatrimoineAdresse newPatrimoineAdresseFin = new PatrimoineAdresse();
                newPatrimoineAdresseFin.AdresseId = newAdresseFin.Id;
                newPatrimoineAdresseFin.Adresse = newAdresseFin;
                newPatrimoineAdresseFin.PatrimoineId = newVoirie.Id;
                newPatrimoineAdresseFin.Patrimoine = newVoirie;
                newVoirie.Adresses.Add(newPatrimoineAdresseFin);

                // Builds the same dotted code as the other paths and relies on AffectationCourante
                // resolving to an object after the assignment has been added.
                newVoirie.AffectationCourante.CodeComplet = "." + newVoirie.Id.ToString() + ".";
                // The second save writes the assignment, both addresses, both address links and
                // CodeComplet together.
                Context.SaveChanges();

                return newVoirie;
            }

            return null;
        }
    }
}
