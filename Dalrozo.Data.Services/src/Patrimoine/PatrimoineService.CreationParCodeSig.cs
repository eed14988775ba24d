/*
 * Creates a new asset entity (building, green space or roadway) from a GIS code and attaches it
 * under an optional parent equipment. CreateFromCodeSig first finds the parent, by its GIS code or
 * else by its first patrimony number. When the parent's nature differs from the parent nature that
 * the new item's nature expects, the method may swap the parent for a matching descendant. A
 * switch on the nature's patrimony type then builds the entity with default measures, inherited
 * roles, classifications and address, plus GIS characteristic values. Each branch saves through
 * the shared Context twice: once after the characteristics, and again after the affectation,
 * addresses and hierarchical code.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Enums.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.References;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Spatial;
using System.Linq;
using system = System.Data.Entity;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {

        #region Creation

        /// <summary>
        /// codeSig becomes both NumeroPatrimoine1 and the text of the GIS code characteristic, and
        /// libelle may be empty. codeSigPere is tried before numeroPatrimoine1Pere when looking up
        /// the parent. natureEquipement must not be null, because its TypePatrimoine is read before
        /// any check. Returns the created entity, or null when the nature's type matches none of
        /// the three cases.
        /// </summary>
        public PatrimoineEquipement CreateFromCodeSig(string codeSig, string codeSigPere, string libelle, decimal latitude, decimal longitude, DateTime? dateCreation, string URLSig, NaturePatrimoine natureEquipement, string numeroPatrimoine1Pere)
        {
            TypePatrimoine type = TypePatrimoine.Batiment;

            PatrimoineEquipement patrimoinePere = null;

            // The type taken from the nature alone selects the switch branch below, so the nature
            // decides what kind of entity gets created.
            type = natureEquipement.TypePatrimoine;

            // A non-empty GIS parent code wins over the patrimony number. When both are null or
            // empty, the new item is created as a root with no parent.
            if (!string.IsNullOrEmpty(codeSigPere))
            {
                // Among the equipments carrying this GIS code, only one still active is kept: no
                // exit date and not archived. If none qualifies, the parent stays null and the
                // item becomes a root.
                patrimoinePere = GetEquipementByCodeSIGAsNoTracking(codeSigPere)
                    .Where(x => x.DateSortie == null && !x.Archivage).FirstOrDefault();

            }
            else if (!string.IsNullOrEmpty(numeroPatrimoine1Pere))
            {
                // This path is used only when no GIS parent code was given; a null result again
                // makes the new item a root.
                patrimoinePere = GetEquipementActifsByNumeroPatrimoine1(numeroPatrimoine1Pere);
            }
            else
                patrimoinePere = null;

            // The swap is tried only when all three ids are present and differ, that is, when the
            // found parent exists but has a nature other than the one the new item's nature names
            // as parent. If either nature id is null, the found parent is kept as is.
            if (patrimoinePere != null && patrimoinePere.NaturePatrimoineId != null && natureEquipement.NaturePatrimoinePereId != null && patrimoinePere.NaturePatrimoineId != natureEquipement.NaturePatrimoinePereId)
            {
                // Wrapping the id in dots matches a whole segment of a hierarchical code: for
                // parent Id 42 this gives ".42.", which occurs in ".7.42.57." but not in
                // ".7.142.".
                string codeOriginalDuPere = "." + patrimoinePere.Id + ".";
                // Loads into memory every equipment whose nature is the expected parent nature,
                // with its affectations, without tracking. The active-state and code checks run
                // afterwards on this list, in memory.
                var allFilsAndEqual = base.Set<PatrimoineEquipement>().Include(x => x.Affectations).AsNoTracking().Where(x => x.NaturePatrimoineId != null && x.NaturePatrimoineId == natureEquipement.NaturePatrimoinePereId).ToList();

                if (allFilsAndEqual != null && allFilsAndEqual.Count > 0)
                {
                    // Picks the first active candidate whose CodeComplet contains the found
                    // parent's segment, meaning one that sits under that parent in the hierarchy.
                    // Example: the found parent has Id 42 and a candidate has CodeComplet
                    // ".7.42.57."; that candidate becomes the parent.
                    var containPere = allFilsAndEqual.FirstOrDefault(x => !x.Archivage && x.DateSortie == null && x.CodeComplet.Contains(codeOriginalDuPere));

                    if (containPere != null)
                    {
                        // If no candidate matches, the originally found parent is kept even though
                        // its nature differs from the expected one.
                        patrimoinePere = containPere;
                    }
                }
            }

            // Declared outside the switch; only the building case uses it, while the other cases
            // declare their own locals.
            Models.Patrimoine.Batiment batiment;

            // Each case builds and saves its entity and returns from the method, so control never
            // passes from one case to the next.
            switch (type)
            {
                #region Creation d'un batiment à partir d'un code SIG
                // The building case stores its GIS values under the SIG characteristic ids and
                // gives its automatic address the Batiment address type.
                case TypePatrimoine.Batiment:
                    #region Batiment
                    // Adding through the set makes the context track the new building from the
                    // start, so the entities later linked to it through navigation properties are
                    // saved along with it.
                    batiment = this.Set<Models.Patrimoine.Batiment>().Add(new Models.Patrimoine.Batiment());
                    // The GIS code doubles as the first patrimony number, so later lookups by that
                    // number can find the created building.
                    batiment.NumeroPatrimoine1 = codeSig;
                    batiment.Affiche = true;
                    batiment.Archivage = false;
                    batiment.Autorise = true;

                    // Buildings are created with the Unite equipment code; the other two cases use
                    // Linear and Surfacique.
                    batiment.CodeTypeEquipement = CodeTypeEquipement.Unite;
                    batiment.DateEntree = DateTime.Now;
                    batiment.SommeLargeursEnfants = false;
                    batiment.SommeLongueursEnfants = false;
                    batiment.SommeSurfacesEnfants = false;
                    batiment.NombreDElement = 1;
                    batiment.SommeNombreDElementsEnfants = false;
                    // Measures start at zero with one element, and none of them is summed from
                    // children.
                    batiment.Surface = 0;
                    batiment.Longueur = 0;
                    batiment.Largeur = 0;
                    // Both the foreign key and the navigation property are set, so the nature link
                    // does not depend on key fix-up.
                    batiment.NaturePatrimoineId = natureEquipement.Id;
                    batiment.NaturePatrimoine = natureEquipement;

                    // Without a label, a default is built from the resource text and the code:
                    // with codeSig "B12", the label is the NouveauBatiment text followed by " -
                    // B12".
                    batiment.Libelle = !string.IsNullOrEmpty(libelle) ? libelle : Strings.NouveauBatiment + " - " + codeSig;
                    batiment.LibelleComplet = batiment.Libelle;
                    batiment.Observations = Strings.CreeDepuisLeSIG;

                    // The nature's icon code is nullable; the building's icon is set only when the
                    // nature has one.
                    if (natureEquipement.CodeIcone != null)
                        batiment.CodeIcone = (int)natureEquipement.CodeIcone;

                    // Everything the building inherits from its parent (full label, road type
                    // code, roles and classifications) is set inside this block.
                    if (patrimoinePere != null)
                    {
                        // The full label is the parent's path plus the new label: parent
                        // "Site/Ecole" and label "Gymnase" give "Site/Ecole/Gymnase".
                        batiment.LibelleComplet = patrimoinePere.LibelleComplet + "/" + batiment.Libelle;
                        // The road type code is copied from the parent as is.
                        batiment.CodeTypeDeVoie = patrimoinePere.CodeTypeDeVoie;

                        //CollectiviteDAffectation
                        if (patrimoinePere.CollectiviteDAffectation != null)
                        {
                            // A new role link is created for the building that points at the same
                            // third party as the parent's collectivity role, rather than reusing
                            // the parent's link object.
                            BonsRoleTiers bonRolePerson = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                            // The role link's key is copied from the building as it is at this
                            // point; the link is also tied through the BonsRoleTiers collection
                            // and CollectiviteDAffectation.
                            bonRolePerson.PatrimoineId = batiment.Id;
                            bonRolePerson.RoleId = RoleId.Collectivite;
                            bonRolePerson.TiersId = patrimoinePere.CollectiviteDAffectation.TiersId;
                            bonRolePerson.DateDeDebut = DateTime.Now;

                            // The collection is created only when it is missing, so the service
                            // role added next is appended to the same list instead of replacing
                            // it.
                            if (batiment.BonsRoleTiers == null)
                            {
                                batiment.BonsRoleTiers = new List<BonsRoleTiers>();
                            }
                            batiment.BonsRoleTiers.Add(bonRolePerson);
                            // The link is both listed in BonsRoleTiers and set as the current
                            // collectivity of the building.
                            batiment.CollectiviteDAffectation = bonRolePerson;
                        }

                        //ServiceDAffectation
                        if (patrimoinePere.ServiceDAffectation != null)
                        {
                            // Same pattern as the collectivity role, with the service role id and
                            // the parent service's third party; both links can exist together.
                            BonsRoleTiers bonRolePerson = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                            bonRolePerson.PatrimoineId = batiment.Id;
                            bonRolePerson.RoleId = RoleId.Service;
                            bonRolePerson.TiersId = patrimoinePere.ServiceDAffectation.TiersId;
                            bonRolePerson.DateDeDebut = DateTime.Now;

                            if (batiment.BonsRoleTiers == null)
                            {
                                batiment.BonsRoleTiers = new List<BonsRoleTiers>();
                            }
                            batiment.BonsRoleTiers.Add(bonRolePerson);
                            // The service link becomes the building's ServiceDAffectation in
                            // addition to being listed among its role links.
                            batiment.ServiceDAffectation = bonRolePerson;
                        }


                        //Hérite de la même classification que le père s'il en a une

                        if (patrimoinePere != null)
                        {
                            // Classifications are copied only when the parent has at least one;
                            // otherwise the building's Classifications is left unset.
                            if (patrimoinePere.Classifications != null &&
                                patrimoinePere.Classifications.Count > 0)
                            {
                                // A fresh list replaces any existing one, so the building holds
                                // exactly one copy per parent classification.
                                batiment.Classifications = new List<PatrimoineClassification>();

                                foreach (PatrimoineClassification classif in patrimoinePere.Classifications)
                                {
                                    // Each parent classification is copied into a new row; the
                                    // parent's own rows are not moved or reused.
                                    var patrimoineClassif = Set<PatrimoineClassification>().Add(new PatrimoineClassification());

                                    patrimoineClassif.ClassificationId = classif.ClassificationId;
                                    patrimoineClassif.PatrimoineId = batiment.Id;
                                    // Both the classification and the first-level classification
                                    // ids are copied, so the child keeps the same place in the
                                    // classification tree as its parent.
                                    patrimoineClassif.PremiereClassificationId = classif.PremiereClassificationId;

                                    batiment.Classifications.Add(patrimoineClassif);
                                }

                            }
                        }
                    }

                    //CodeSIG
                    var caracteristiqueCodeSIG = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.SIG);

                    // Each GIS value is stored as a separate characteristic value row that is
                    // linked to the building and stamped with the current time as its reading
                    // date.
                    var caracteristiqueValeurCodeSIG = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());

                    // The characteristic definition is the one loaded just above; if no row has
                    // that id, FirstOrDefault yields null and only the id set on the next line
                    // links it.
                    caracteristiqueValeurCodeSIG.Caracteristique = caracteristiqueCodeSIG;
                    caracteristiqueValeurCodeSIG.CaracteristiqueId = CaracteristiquePropriete.SIG;
                    caracteristiqueValeurCodeSIG.DateReleve = DateTime.Now;
                    caracteristiqueValeurCodeSIG.PatrimoineId = batiment.Id;

                    // The GIS code goes into the text value; latitude and longitude below go into
                    // the numeric value.
                    caracteristiqueValeurCodeSIG.ValeurTexte = codeSig;

                    // The list is created here and not inside a condition, because the GIS code,
                    // latitude, longitude and date values are always added.
                    batiment.Caracteristiques = new List<EquipementValeurCaracteristique>();
                    batiment.Caracteristiques.Add(caracteristiqueValeurCodeSIG);

                    // Latitude
                    var caracteristiqueLatitude = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.SIGLatitude);

                    // Latitude is stored as given, with no range check; a decimal of 0 is saved
                    // like any other value.
                    var caracteristiqueValeurLatitude = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());

                    caracteristiqueValeurLatitude.Caracteristique = caracteristiqueLatitude;
                    caracteristiqueValeurLatitude.CaracteristiqueId = CaracteristiquePropriete.SIGLatitude;
                    caracteristiqueValeurLatitude.DateReleve = DateTime.Now;
                    caracteristiqueValeurLatitude.PatrimoineId = batiment.Id;

                    // The decimal latitude parameter is stored unchanged in the numeric slot.
                    caracteristiqueValeurLatitude.ValeurNumerique = latitude;

                    batiment.Caracteristiques.Add(caracteristiqueValeurLatitude);

                    // Longitude
                    var caracteristiqueLongitude = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.SIGLongitude);
                    var caracteristiqueValeurLongitude = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());

                    caracteristiqueValeurLongitude.Caracteristique = caracteristiqueLongitude;
                    caracteristiqueValeurLongitude.CaracteristiqueId = CaracteristiquePropriete.SIGLongitude;
                    caracteristiqueValeurLongitude.DateReleve = DateTime.Now;
                    caracteristiqueValeurLongitude.PatrimoineId = batiment.Id;

                    caracteristiqueValeurLongitude.ValeurNumerique = longitude;

                    batiment.Caracteristiques.Add(caracteristiqueValeurLongitude);

                    // The URL characteristic is optional: a null or empty URLSig creates no row,
                    // so a building has four or five characteristic values.
                    if (!string.IsNullOrEmpty(URLSig))
                    {
                        // URL Sig
                        var caracteristiqueURLSIG = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.SIGURL);
                        var caracteristiqueValeurURLSig = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());

                        caracteristiqueValeurURLSig.Caracteristique = caracteristiqueURLSIG;
                        caracteristiqueValeurURLSig.CaracteristiqueId = CaracteristiquePropriete.SIGURL;
                        caracteristiqueValeurURLSig.DateReleve = DateTime.Now;
                        caracteristiqueValeurURLSig.PatrimoineId = batiment.Id;

                        caracteristiqueValeurURLSig.ValeurTexte = URLSig;

                        batiment.Caracteristiques.Add(caracteristiqueValeurURLSig);

                    }

                    // The date characteristic of the building is looked up by the literal id 109,
                    // whereas the other two cases use a named constant for their date
                    // characteristic.
                    var caracteristiquePropriéte = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == 109);
                    var caracteristiqueValeurPropriété = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());
                    caracteristiqueValeurPropriété.Caracteristique = caracteristiquePropriéte;
                    caracteristiqueValeurPropriété.CaracteristiqueId = 109;
                    caracteristiqueValeurPropriété.DateReleve = DateTime.Now;
                    caracteristiqueValeurPropriété.PatrimoineId = batiment.Id;
                    // A missing dateCreation falls back to the current time, so this date is
                    // always filled: null gives DateTime.Now, while a given date is stored
                    // unchanged.
                    caracteristiqueValeurPropriété.ValeurDate = dateCreation.HasValue ? dateCreation : DateTime.Now;

                    batiment.Caracteristiques.Add(caracteristiqueValeurPropriété);
                    // The first save writes the building, its role links, classifications and
                    // characteristic values before the affectation is built.
                    Context.SaveChanges();

                    // Affectation
                    PatrimoineAffectation affectationBatimennt = this.Set<PatrimoineAffectation>().Add(new PatrimoineAffectation());

                    // The affectation links the building to its place in the hierarchy; it is
                    // created after the first save and is written by the second.
                    affectationBatimennt.PatrimoineId = batiment.Id;
                    affectationBatimennt.Patrimoine = batiment;
                    affectationBatimennt.DateDebut = DateTime.Now;
                    // Every created item starts with a quantity of 1 and is not marked as
                    // divested.
                    affectationBatimennt.Quantite = 1;
                    affectationBatimennt.Desinvestissement = false;

                    // With a parent, the affectation points to it and sits one level deeper;
                    // without one it is a top-level entry.
                    if (patrimoinePere != null)
                    {
                        affectationBatimennt.LibelleComplet = batiment.LibelleComplet;
                        affectationBatimennt.PatrimoinePereId = patrimoinePere.Id;
                        // Depth is inherited: a parent at Niveau 2 gives the new building Niveau
                        // 3.
                        affectationBatimennt.Niveau = patrimoinePere.Niveau + 1;
                    }
                    else
                    {
                        // A root uses its short label as the full label; here the building's
                        // LibelleComplet equals Libelle anyway.
                        affectationBatimennt.LibelleComplet = batiment.Libelle;
                        affectationBatimennt.Niveau = 1;
                    }

                    // The building's affectation list is replaced with a one-item list, so this
                    // affectation is its only one.
                    batiment.Affectations = new List<PatrimoineAffectation>();
                    batiment.Affectations.Add(affectationBatimennt);

                    #region Création de l'adresse Automatique

                    // One address is always created. Without a usable parent address it keeps only
                    // its type, with every other field left at its default.
                    var NewAdresse = this.Set<Dalrozo.Data.Models.References.Adresse>().Add(new Dalrozo.Data.Models.References.Adresse());
                    NewAdresse.CodeTypeAdresse = CodeTypeAdresse.Batiment;

                    // The parent's first address is copied only if the parent has one and it is
                    // loaded (not null); the repeated null test on the parent has no effect.
                    if (patrimoinePere != null && patrimoinePere != null
                        && patrimoinePere.Adresses != null && patrimoinePere.Adresses.Count > 0
                        && patrimoinePere.Adresses.First().Adresse != null)
                    {

                        // Only the first of the parent's addresses is used; the parent's other
                        // addresses are not looked at.
                        var adresse = patrimoinePere.Adresses.First().Adresse;

                        NewAdresse.Adresse1 = adresse.Adresse1;
                        NewAdresse.Adresse2 = adresse.Adresse2;
                        NewAdresse.AdresseResume = adresse.AdresseResume;
                        NewAdresse.CodePostal = adresse.CodePostal;
                        NewAdresse.Email = adresse.Email;
                        NewAdresse.Numero = adresse.Numero;
                        NewAdresse.Pays = adresse.Pays;
                        NewAdresse.Ville = adresse.Ville;
                    }

                    // The join row is created with new rather than through the set, so it is saved
                    // through the building's Adresses collection.
                    var newAdress = new Models.Patrimoine.PatrimoineAdresse();
                    newAdress.AdresseId = NewAdresse.Id;
                    newAdress.Adresse = NewAdresse;

                    newAdress.PatrimoineId = batiment.Id;
                    newAdress.Patrimoine = batiment;

                    // The building gets exactly one address here; the roadway case adds two.
                    batiment.Adresses = new List<PatrimoineAdresse>();
                    batiment.Adresses.Add(newAdress);

                    #endregion

                    // CodeComplet holds the hierarchical path as dot-wrapped ids, which the parent
                    // lookup above searches with Contains. AffectationCourante must resolve to an
                    // object at this point, otherwise the assignment throws.
                    if (patrimoinePere != null)
                    {
                        // The child code appends its id to the parent's code, which already ends
                        // with a dot: parent ".7.42." and building Id 57 give ".7.42.57.".
                        batiment.AffectationCourante.CodeComplet = patrimoinePere.AffectationCourante.CodeComplet + batiment.Id + ".";
                    }
                    else
                    {
                        // A root's code is its id between dots: Id 57 gives ".57.".
                        batiment.AffectationCourante.CodeComplet = "." + batiment.Id + ".";
                    }

                    // The second save writes the affectation, the address, its join row and the
                    // hierarchical code set after the first save.
                    Context.SaveChanges();
                    return batiment;
                #endregion
                #endregion

                #region Creation d'un espaceVert à partir d'un code SIG
                // The green space case mirrors the building case, but uses the ObellicSIG
                // characteristic ids, the Linear equipment code and the AbordEspaceBude address
                // type.
                case TypePatrimoine.EspaceVert:
                    #region EspaceVert
                    // Added through the set so the context tracks it; the values, affectation and
                    // address created with new are reached through its navigation collections.
                    var espaceVert = this.Set<Models.Patrimoine.EspaceVert>().Add(new Models.Patrimoine.EspaceVert());
                    espaceVert.NumeroPatrimoine1 = codeSig;
                    espaceVert.Affiche = true;
                    espaceVert.Archivage = false;
                    espaceVert.Autorise = true;

                    // Green spaces are created with the Linear equipment code and zero measures.
                    espaceVert.CodeTypeEquipement = CodeTypeEquipement.Linear;
                    espaceVert.DateEntree = DateTime.Now;
                    espaceVert.Surface = 0;
                    espaceVert.Largeur = 0;
                    espaceVert.Longueur = 0;
                    espaceVert.SommeLargeursEnfants = false;
                    espaceVert.SommeLongueursEnfants = false;
                    espaceVert.SommeSurfacesEnfants = false;
                    espaceVert.NombreDElement = 1;
                    espaceVert.SommeNombreDElementsEnfants = false;

                    espaceVert.NaturePatrimoineId = natureEquipement.Id;
                    espaceVert.NaturePatrimoine = natureEquipement;

                    // The default label uses the NouvelEspaceVert text, for example the text
                    // followed by " - EV3" for codeSig "EV3".
                    espaceVert.Libelle = !string.IsNullOrEmpty(libelle)
                                            ? libelle
                                            : Strings.NouvelEspaceVert + " - " + codeSig;
                    espaceVert.LibelleComplet = espaceVert.Libelle;
                    espaceVert.Observations = Strings.CreeDepuisLeSIG;
                    if (natureEquipement.CodeIcone != null)
                        espaceVert.CodeIcone = (int)natureEquipement.CodeIcone;

                    // Inheritance from the parent (full label, road type code, roles and
                    // classifications) follows the same rules as for buildings.
                    if (patrimoinePere != null)
                    {
                        espaceVert.LibelleComplet = patrimoinePere.LibelleComplet + "/" + espaceVert.Libelle;
                        espaceVert.CodeTypeDeVoie = patrimoinePere.CodeTypeDeVoie;

                        //CollectiviteDAffectation
                        if (patrimoinePere.CollectiviteDAffectation != null)
                        {
                            // The collectivity role is a new link pointing at the parent
                            // collectivity's third party, with a start date of now.
                            BonsRoleTiers bonRolePerson = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                            bonRolePerson.PatrimoineId = espaceVert.Id;

                            bonRolePerson.RoleId = RoleId.Collectivite;
                            bonRolePerson.TiersId = patrimoinePere.CollectiviteDAffectation.TiersId;
                            bonRolePerson.DateDeDebut = DateTime.Now;

                            if (espaceVert.BonsRoleTiers == null)
                            {
                                espaceVert.BonsRoleTiers = new List<BonsRoleTiers>();
                            }
                            espaceVert.BonsRoleTiers.Add(bonRolePerson);
                            espaceVert.CollectiviteDAffectation = bonRolePerson;
                        }

                        //ServiceDAffectation
                        if (patrimoinePere.ServiceDAffectation != null)
                        {
                            BonsRoleTiers bonRolePerson = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                            bonRolePerson.PatrimoineId = espaceVert.Id;

                            bonRolePerson.RoleId = RoleId.Service;
                            bonRolePerson.TiersId = patrimoinePere.ServiceDAffectation.TiersId;
                            bonRolePerson.DateDeDebut = DateTime.Now;

                            if (espaceVert.BonsRoleTiers == null)
                            {
                                espaceVert.BonsRoleTiers = new List<BonsRoleTiers>();
                            }
                            espaceVert.BonsRoleTiers.Add(bonRolePerson);
                            espaceVert.ServiceDAffectation = bonRolePerson;
                        }

                        // This test repeats the enclosing one and is always true here;
                        // classifications are copied one per parent classification.
                        if (patrimoinePere != null)
                        {
                            if (patrimoinePere.Classifications != null &&
                                patrimoinePere.Classifications.Count > 0)
                            {
                                espaceVert.Classifications = new List<PatrimoineClassification>();

                                foreach (PatrimoineClassification classif in patrimoinePere.Classifications)
                                {
                                    var patrimoineClassif = Set<PatrimoineClassification>().Add(new PatrimoineClassification());

                                    patrimoineClassif.ClassificationId = classif.ClassificationId;
                                    patrimoineClassif.PatrimoineId = espaceVert.Id;
                                    patrimoineClassif.PremiereClassificationId = classif.PremiereClassificationId;

                                    espaceVert.Classifications.Add(patrimoineClassif);
                                }

                            }
                        }
                    }

                    //CodeSIG
                    var caracteristiqueCodeSIGEspaceVert = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.ObellicSIG);

                    // Unlike in the building case, this value is created with new and not added to
                    // the set. It is saved because it is placed in the tracked green space's
                    // Caracteristiques collection.
                    var caracteristiqueValeurCodeSIGEspaceVert = new EquipementValeurCaracteristique();

                    caracteristiqueValeurCodeSIGEspaceVert.Caracteristique = caracteristiqueCodeSIGEspaceVert;
                    caracteristiqueValeurCodeSIGEspaceVert.CaracteristiqueId = CaracteristiquePropriete.ObellicSIG;
                    caracteristiqueValeurCodeSIGEspaceVert.DateReleve = DateTime.Now;
                    caracteristiqueValeurCodeSIGEspaceVert.PatrimoineId = espaceVert.Id;

                    caracteristiqueValeurCodeSIGEspaceVert.ValeurTexte = codeSig;

                    espaceVert.Caracteristiques = new List<EquipementValeurCaracteristique>();
                    // The list is created here, so the GIS code value is always its first entry.
                    espaceVert.Caracteristiques.Add(caracteristiqueValeurCodeSIGEspaceVert);

                    // Latitude
                    var caracteristiqueLatitudeEspaceVert = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.ObellicSIGLatitude);

                    var caracteristiqueValeurLatitudeEspaceVert = new EquipementValeurCaracteristique();

                    caracteristiqueValeurLatitudeEspaceVert.Caracteristique = caracteristiqueLatitudeEspaceVert;
                    caracteristiqueValeurLatitudeEspaceVert.CaracteristiqueId = CaracteristiquePropriete.ObellicSIGLatitude;
                    caracteristiqueValeurLatitudeEspaceVert.DateReleve = DateTime.Now;
                    caracteristiqueValeurLatitudeEspaceVert.PatrimoineId = espaceVert.Id;

                    caracteristiqueValeurLatitudeEspaceVert.ValeurNumerique = latitude;

                    espaceVert.Caracteristiques.Add(caracteristiqueValeurLatitudeEspaceVert);

                    // Longitude
                    var caracteristiqueLongitudeEspaceVert = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.ObellicSIGLongitude);
                    var caracteristiqueValeurLongitudeEspaceVert = new EquipementValeurCaracteristique();

                    caracteristiqueValeurLongitudeEspaceVert.Caracteristique = caracteristiqueLongitudeEspaceVert;
                    caracteristiqueValeurLongitudeEspaceVert.CaracteristiqueId = CaracteristiquePropriete.ObellicSIGLongitude;
                    caracteristiqueValeurLongitudeEspaceVert.DateReleve = DateTime.Now;
                    caracteristiqueValeurLongitudeEspaceVert.PatrimoineId = espaceVert.Id;

                    caracteristiqueValeurLongitudeEspaceVert.ValeurNumerique = longitude;

                    espaceVert.Caracteristiques.Add(caracteristiqueValeurLongitudeEspaceVert);

                    if (!string.IsNullOrEmpty(URLSig))
                    {
                        // URL Sig
                        var caracteristiqueURLSIGEspaceVert = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.ObellicSIGURL);
                        // The URL value is both added to the set and placed in the collection; an
                        // empty URLSig skips it entirely.
                        var caracteristiqueValeurURLSigEspaceVert = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());

                        caracteristiqueValeurURLSigEspaceVert.Caracteristique = caracteristiqueURLSIGEspaceVert;
                        caracteristiqueValeurURLSigEspaceVert.CaracteristiqueId = CaracteristiquePropriete.ObellicSIGURL;
                        caracteristiqueValeurURLSigEspaceVert.DateReleve = DateTime.Now;
                        caracteristiqueValeurURLSigEspaceVert.PatrimoineId = espaceVert.Id;

                        caracteristiqueValeurURLSigEspaceVert.ValeurTexte = URLSig;

                        espaceVert.Caracteristiques.Add(caracteristiqueValeurURLSigEspaceVert);

                    }


                    // The green space's creation date uses the ProprieteSIGDateCreation
                    // characteristic.
                    var caracteristiqueDateCreationEspaceVert = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.ProprieteSIGDateCreation);
                    var caracteristiqueValeurDateCreationEspaceVert = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());
                    caracteristiqueValeurDateCreationEspaceVert.Caracteristique = caracteristiqueDateCreationEspaceVert;
                    caracteristiqueValeurDateCreationEspaceVert.CaracteristiqueId = CaracteristiquePropriete.ProprieteSIGDateCreation;
                    caracteristiqueValeurDateCreationEspaceVert.DateReleve = DateTime.Now;
                    caracteristiqueValeurDateCreationEspaceVert.PatrimoineId = espaceVert.Id;
                    // A null dateCreation falls back to the current time, as for buildings.
                    caracteristiqueValeurDateCreationEspaceVert.ValeurDate = dateCreation.HasValue ? dateCreation : DateTime.Now;

                    espaceVert.Caracteristiques.Add(caracteristiqueValeurDateCreationEspaceVert);
                    // The first save writes the green space and its characteristic values; the
                    // affectation below goes into the second save.
                    Context.SaveChanges();

                    // Affectation
                    PatrimoineAffectation affectationEspaceVerte = new PatrimoineAffectation();

                    // The affectation is created with new and reaches the context through the
                    // green space's Affectations collection.
                    affectationEspaceVerte.PatrimoineId = espaceVert.Id;
                    affectationEspaceVerte.Patrimoine = espaceVert;
                    affectationEspaceVerte.DateDebut = DateTime.Now;
                    affectationEspaceVerte.Quantite = 1;
                    affectationEspaceVerte.Desinvestissement = false;

                    // Parent and depth follow the building rules: parent Niveau 1 gives Niveau 2,
                    // and a root gets 1.
                    if (patrimoinePere != null)
                    {
                        affectationEspaceVerte.LibelleComplet = espaceVert.LibelleComplet;
                        affectationEspaceVerte.PatrimoinePereId = patrimoinePere.Id;
                        affectationEspaceVerte.Niveau = patrimoinePere.Niveau + 1;
                    }
                    else
                    {
                        affectationEspaceVerte.LibelleComplet = espaceVert.Libelle;
                        affectationEspaceVerte.Niveau = 1;
                    }

                    // A one-item list makes this affectation the only one of the green space.
                    espaceVert.Affectations = new List<PatrimoineAffectation>();
                    espaceVert.Affectations.Add(affectationEspaceVerte);

                    #region Création de l'adresse Automatique

                    // The green space's single automatic address uses the AbordEspaceBude type.
                    var NewAdresseEspaceVert = this.Set<Dalrozo.Data.Models.References.Adresse>().Add(new Dalrozo.Data.Models.References.Adresse());
                    NewAdresseEspaceVert.CodeTypeAdresse = CodeTypeAdresse.AbordEspaceBude;

                    // The parent's first address is copied only when it exists and is loaded;
                    // otherwise the new address keeps only its type.
                    if (patrimoinePere != null && patrimoinePere != null
                        && patrimoinePere.Adresses != null && patrimoinePere.Adresses.Count > 0
                        && patrimoinePere.Adresses.First().Adresse != null)
                    {

                        var adresse = patrimoinePere.Adresses.First().Adresse;

                        NewAdresseEspaceVert.Adresse1 = adresse.Adresse1;
                        NewAdresseEspaceVert.Adresse2 = adresse.Adresse2;
                        NewAdresseEspaceVert.AdresseResume = adresse.AdresseResume;
                        NewAdresseEspaceVert.CodePostal = adresse.CodePostal;
                        NewAdresseEspaceVert.Email = adresse.Email;
                        NewAdresseEspaceVert.Numero = adresse.Numero;
                        NewAdresseEspaceVert.Pays = adresse.Pays;
                        NewAdresseEspaceVert.Ville = adresse.Ville;
                    }

                    // The join row ties the new address to the green space and is saved through
                    // its Adresses collection.
                    var newAdressEspaceVert = new Models.Patrimoine.PatrimoineAdresse();
                    newAdressEspaceVert.AdresseId = NewAdresseEspaceVert.Id;
                    newAdressEspaceVert.Adresse = NewAdresseEspaceVert;

                    newAdressEspaceVert.PatrimoineId = espaceVert.Id;
                    newAdressEspaceVert.Patrimoine = espaceVert;

                    espaceVert.Adresses = new List<PatrimoineAdresse>();
                    espaceVert.Adresses.Add(newAdressEspaceVert);

                    #endregion

                    // The hierarchical code is built after the first save, in the same form as for
                    // buildings.
                    if (patrimoinePere != null)
                    {
                        // Parent ".3." and green space Id 10 give ".3.10.".
                        espaceVert.AffectationCourante.CodeComplet = patrimoinePere.AffectationCourante.CodeComplet + espaceVert.Id + ".";
                    }
                    else
                    {
                        espaceVert.AffectationCourante.CodeComplet = "." + espaceVert.Id + ".";
                    }

                    // The second save writes the affectation, the address and the hierarchical
                    // code.
                    Context.SaveChanges();
                    return espaceVert;
                #endregion
                #endregion

                #region Creation d'une voirie à partir d'un code SIG
                // The roadway case uses the VoirieSIG characteristic ids, the Surfacique equipment
                // code and two automatic addresses.
                case TypePatrimoine.Voirie:
                    #region Voirie
                    // Tracked through the set, so the values, affectation and addresses created
                    // with new are saved through its collections.
                    var Voirie = this.Set<Models.Patrimoine.Voirie>().Add(new Models.Patrimoine.Voirie());
                    Voirie.NumeroPatrimoine1 = codeSig;
                    Voirie.Affiche = true;
                    Voirie.Archivage = false;
                    Voirie.Autorise = true;

                    // Roadways are created with the Surfacique equipment code and zero measures.
                    Voirie.CodeTypeEquipement = CodeTypeEquipement.Surfacique;
                    Voirie.DateEntree = DateTime.Now;
                    Voirie.Surface = 0;
                    Voirie.Largeur = 0;
                    Voirie.Longueur = 0;
                    Voirie.SommeLargeursEnfants = false;
                    Voirie.SommeLongueursEnfants = false;
                    Voirie.SommeSurfacesEnfants = false;
                    Voirie.NombreDElement = 1;
                    Voirie.SommeNombreDElementsEnfants = false;

                    Voirie.NaturePatrimoineId = natureEquipement.Id;
                    Voirie.NaturePatrimoine = natureEquipement;

                    // The default label is built from the NouvelEspaceVert resource text followed
                    // by " - " and the code.
                    Voirie.Libelle = !string.IsNullOrEmpty(libelle)
                                            ? libelle
                                            : Strings.NouvelEspaceVert + " - " + codeSig;
                    Voirie.LibelleComplet = Voirie.Libelle;
                    Voirie.Observations = Strings.CreeDepuisLeSIG;
                    if (natureEquipement.CodeIcone != null)
                        Voirie.CodeIcone = (int)natureEquipement.CodeIcone;

                    // Inherits the full label, road type code, roles and classifications from the
                    // parent, by the same rules as the other cases.
                    if (patrimoinePere != null)
                    {
                        Voirie.LibelleComplet = patrimoinePere.LibelleComplet + "/" + Voirie.Libelle;
                        Voirie.CodeTypeDeVoie = patrimoinePere.CodeTypeDeVoie;

                        //CollectiviteDAffectation
                        if (patrimoinePere.CollectiviteDAffectation != null)
                        {
                            // A new collectivity role link to the parent's third party; the link
                            // is listed in BonsRoleTiers and also set as the current collectivity.
                            BonsRoleTiers bonRolePerson = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                            bonRolePerson.PatrimoineId = Voirie.Id;

                            bonRolePerson.RoleId = RoleId.Collectivite;
                            bonRolePerson.TiersId = patrimoinePere.CollectiviteDAffectation.TiersId;
                            bonRolePerson.DateDeDebut = DateTime.Now;

                            if (Voirie.BonsRoleTiers == null)
                            {
                                Voirie.BonsRoleTiers = new List<BonsRoleTiers>();
                            }
                            Voirie.BonsRoleTiers.Add(bonRolePerson);
                            Voirie.CollectiviteDAffectation = bonRolePerson;
                        }

                        //ServiceDAffectation
                        if (patrimoinePere.ServiceDAffectation != null)
                        {
                            BonsRoleTiers bonRolePerson = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                            bonRolePerson.PatrimoineId = Voirie.Id;

                            bonRolePerson.RoleId = RoleId.Service;
                            bonRolePerson.TiersId = patrimoinePere.ServiceDAffectation.TiersId;
                            bonRolePerson.DateDeDebut = DateTime.Now;

                            if (Voirie.BonsRoleTiers == null)
                            {
                                Voirie.BonsRoleTiers = new List<BonsRoleTiers>();
                            }
                            Voirie.BonsRoleTiers.Add(bonRolePerson);
                            Voirie.ServiceDAffectation = bonRolePerson;
                        }

                        // Always true inside the enclosing parent test; each parent classification
                        // yields one copied row.
                        if (patrimoinePere != null)
                        {

                            if (patrimoinePere.Classifications != null &&
                                patrimoinePere.Classifications.Count > 0)
                            {
                                Voirie.Classifications = new List<PatrimoineClassification>();

                                foreach (PatrimoineClassification classif in patrimoinePere.Classifications)
                                {
                                    var patrimoineClassif = Set<PatrimoineClassification>().Add(new PatrimoineClassification());

                                    patrimoineClassif.ClassificationId = classif.ClassificationId;
                                    patrimoineClassif.PatrimoineId = Voirie.Id;
                                    patrimoineClassif.PremiereClassificationId = classif.PremiereClassificationId;

                                    Voirie.Classifications.Add(patrimoineClassif);
                                }

                            }
                        }
                    }

                    //CodeSIG
                    var caracteristiqueCodeSIGVoirie = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.VoirieSIG);

                    // Created with new and saved because it sits in the tracked roadway's
                    // Caracteristiques collection.
                    var caracteristiqueValeurCodeSIGVoirie = new EquipementValeurCaracteristique();

                    caracteristiqueValeurCodeSIGVoirie.Caracteristique = caracteristiqueCodeSIGVoirie;
                    caracteristiqueValeurCodeSIGVoirie.CaracteristiqueId = CaracteristiquePropriete.VoirieSIG;
                    caracteristiqueValeurCodeSIGVoirie.DateReleve = DateTime.Now;
                    caracteristiqueValeurCodeSIGVoirie.PatrimoineId = Voirie.Id;

                    caracteristiqueValeurCodeSIGVoirie.ValeurTexte = codeSig;

                    Voirie.Caracteristiques = new List<EquipementValeurCaracteristique>();
                    Voirie.Caracteristiques.Add(caracteristiqueValeurCodeSIGVoirie);

                    // Latitude
                    var caracteristiqueLatitudeVoirie = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.VoirieSIGLatitude);

                    // The latitude value row, with the decimal stored unchanged in the numeric
                    // slot.
                    var caracteristiqueValeurLatitudeVoirie = new EquipementValeurCaracteristique();

                    caracteristiqueValeurLatitudeVoirie.Caracteristique = caracteristiqueLatitudeVoirie;
                    caracteristiqueValeurLatitudeVoirie.CaracteristiqueId = CaracteristiquePropriete.VoirieSIGLatitude;
                    caracteristiqueValeurLatitudeVoirie.DateReleve = DateTime.Now;
                    caracteristiqueValeurLatitudeVoirie.PatrimoineId = Voirie.Id;

                    caracteristiqueValeurLatitudeVoirie.ValeurNumerique = latitude;

                    Voirie.Caracteristiques.Add(caracteristiqueValeurLatitudeVoirie);

                    // Longitude
                    var caracteristiqueLongitudeVoirie = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.VoirieSIGLongitude);
                    var caracteristiqueValeurLongitudeVoirie = new EquipementValeurCaracteristique();

                    caracteristiqueValeurLongitudeVoirie.Caracteristique = caracteristiqueLongitudeVoirie;
                    caracteristiqueValeurLongitudeVoirie.CaracteristiqueId = CaracteristiquePropriete.VoirieSIGLongitude;
                    caracteristiqueValeurLongitudeVoirie.DateReleve = DateTime.Now;
                    caracteristiqueValeurLongitudeVoirie.PatrimoineId = Voirie.Id;

                    caracteristiqueValeurLongitudeVoirie.ValeurNumerique = longitude;

                    Voirie.Caracteristiques.Add(caracteristiqueValeurLongitudeVoirie);

                    if (!string.IsNullOrEmpty(URLSig))
                    {
                        // URL Sig
                        var caracteristiqueURLSIGVoirie = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.VoirieSIGURL);
                        // The optional URL row; no row is created when URLSig is null or empty.
                        var caracteristiqueValeurURLSigVoirie = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());

                        caracteristiqueValeurURLSigVoirie.Caracteristique = caracteristiqueURLSIGVoirie;
                        caracteristiqueValeurURLSigVoirie.CaracteristiqueId = CaracteristiquePropriete.VoirieSIGURL;
                        caracteristiqueValeurURLSigVoirie.DateReleve = DateTime.Now;
                        caracteristiqueValeurURLSigVoirie.PatrimoineId = Voirie.Id;

                        caracteristiqueValeurURLSigVoirie.ValeurTexte = URLSig;

                        Voirie.Caracteristiques.Add(caracteristiqueValeurURLSigVoirie);

                    }


                    // The roadway's creation date uses the VoirieSIGDateCreation characteristic.
                    var caracteristiqueDateCreationVoirie = this.Set<Caracteristique>().FirstOrDefault(x => x.Id == CaracteristiquePropriete.VoirieSIGDateCreation);
                    var caracteristiqueValeurDateCreationVoirie = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique());
                    caracteristiqueValeurDateCreationVoirie.Caracteristique = caracteristiqueDateCreationVoirie;
                    caracteristiqueValeurDateCreationVoirie.CaracteristiqueId = CaracteristiquePropriete.VoirieSIGDateCreation;
                    caracteristiqueValeurDateCreationVoirie.DateReleve = DateTime.Now;
                    caracteristiqueValeurDateCreationVoirie.PatrimoineId = Voirie.Id;
                    caracteristiqueValeurDateCreationVoirie.ValeurDate = dateCreation.HasValue ? dateCreation : DateTime.Now;

                    Voirie.Caracteristiques.Add(caracteristiqueValeurDateCreationVoirie);
                    // The first save writes the roadway and its characteristic values.
                    Context.SaveChanges();


                    // Affectation
                    PatrimoineAffectation affectationVoirie = new PatrimoineAffectation();

                    // The affectation is built after the first save and reaches the context
                    // through the Affectations collection.
                    affectationVoirie.PatrimoineId = Voirie.Id;
                    affectationVoirie.Patrimoine = Voirie;
                    affectationVoirie.DateDebut = DateTime.Now;
                    affectationVoirie.Quantite = 1;
                    affectationVoirie.Desinvestissement = false;

                    // With a parent, the roadway sits one level below it; without one, it is at
                    // level 1 with its short label as the full label.
                    if (patrimoinePere != null)
                    {
                        affectationVoirie.LibelleComplet = Voirie.LibelleComplet;
                        affectationVoirie.PatrimoinePereId = patrimoinePere.Id;
                        affectationVoirie.Niveau = patrimoinePere.Niveau + 1;
                    }
                    else
                    {
                        affectationVoirie.LibelleComplet = Voirie.Libelle;
                        affectationVoirie.Niveau = 1;
                    }

                    // The roadway gets exactly one affectation.
                    Voirie.Affectations = new List<PatrimoineAffectation>();
                    Voirie.Affectations.Add(affectationVoirie);

                    #region Création de l'adresse Automatique

                    // The roadway receives two addresses, one of type AbordFace and one of type
                    // AbordArriere, both filled from the same parent address when it is available.
                    var NewAdresseVoirieA = this.Set<Dalrozo.Data.Models.References.Adresse>().Add(new Dalrozo.Data.Models.References.Adresse());
                    NewAdresseVoirieA.CodeTypeAdresse = CodeTypeAdresse.AbordFace;

                    if (patrimoinePere != null && patrimoinePere != null
                        && patrimoinePere.Adresses != null && patrimoinePere.Adresses.Count > 0
                        && patrimoinePere.Adresses.First().Adresse != null)
                    {

                        var adresse = patrimoinePere.Adresses.First().Adresse;

                        NewAdresseVoirieA.Adresse1 = adresse.Adresse1;
                        NewAdresseVoirieA.Adresse2 = adresse.Adresse2;
                        NewAdresseVoirieA.AdresseResume = adresse.AdresseResume;
                        NewAdresseVoirieA.CodePostal = adresse.CodePostal;
                        NewAdresseVoirieA.Email = adresse.Email;
                        NewAdresseVoirieA.Numero = adresse.Numero;
                        NewAdresseVoirieA.Pays = adresse.Pays;
                        NewAdresseVoirieA.Ville = adresse.Ville;
                    }

                    var newAdressVoirieA = new Models.Patrimoine.PatrimoineAdresse();
                    newAdressVoirieA.AdresseId = NewAdresseVoirieA.Id;
                    newAdressVoirieA.Adresse = NewAdresseVoirieA;

                    newAdressVoirieA.PatrimoineId = Voirie.Id;
                    newAdressVoirieA.Patrimoine = Voirie;

                    Voirie.Adresses = new List<PatrimoineAdresse>();
                    Voirie.Adresses.Add(newAdressVoirieA);

                    // The second address repeats the same copy from the parent's first address, so
                    // when a parent address exists both addresses hold identical fields and differ
                    // only in type.
                    var NewAdresseVoirieB = this.Set<Dalrozo.Data.Models.References.Adresse>().Add(new Dalrozo.Data.Models.References.Adresse());
                    NewAdresseVoirieB.CodeTypeAdresse = CodeTypeAdresse.AbordArriere;

                    if (patrimoinePere != null && patrimoinePere != null
                        && patrimoinePere.Adresses != null && patrimoinePere.Adresses.Count > 0
                        && patrimoinePere.Adresses.First().Adresse != null)
                    {

                        var adresse = patrimoinePere.Adresses.First().Adresse;

                        NewAdresseVoirieB.Adresse1 = adresse.Adresse1;
                        NewAdresseVoirieB.Adresse2 = adresse.Adresse2;
                        NewAdresseVoirieB.AdresseResume = adresse.AdresseResume;
                        NewAdresseVoirieB.CodePostal = adresse.CodePostal;
                        NewAdresseVoirieB.Email = adresse.Email;
                        NewAdresseVoirieB.Numero = adresse.Numero;
                        NewAdresseVoirieB.Pays = adresse.Pays;
                        NewAdresseVoirieB.Ville = adresse.Ville;
                    }

                    var newAdressVoirieB = new Models.Patrimoine.PatrimoineAdresse();
                    newAdressVoirieB.AdresseId = NewAdresseVoirieB.Id;
                    newAdressVoirieB.Adresse = NewAdresseVoirieB;

                    newAdressVoirieB.PatrimoineId = Voirie.Id;
                    newAdressVoirieB.Patrimoine = Voirie;

                    // Appended to the list created for the first address, so the roadway ends with
                    // two addresses.
                    Voirie.Adresses.Add(newAdressVoirieB);

                    #endregion

                    // Same path rule as the other cases: parent ".1.4." and roadway Id 9 give
                    // ".1.4.9.", while a root gets ".9.".
                    if (patrimoinePere != null)
                    {
                        Voirie.AffectationCourante.CodeComplet = patrimoinePere.AffectationCourante.CodeComplet + Voirie.Id + ".";
                    }
                    else
                    {
                        Voirie.AffectationCourante.CodeComplet = "." + Voirie.Id + ".";
                    }

                    // The second save writes the affectation, both addresses and the hierarchical
                    // code.
                    Context.SaveChanges();
                    return Voirie;
                #endregion
                    #endregion
            }
            // Reached only when the nature's type is none of the three cases handled above;
            // nothing is added or saved, so callers must handle a null result.
            return null;
        }
        #endregion
    }
}
