/*
 * Writes characteristic values for an equipment patrimoine and, when a characteristic is flagged
 * Releve, records a relevé snapshot of the value. CreateOrUpdateCaracteristique takes one value as
 * text and finds or creates the equipment's value row. It parses the text according to the
 * characteristic's value type, may take a snapshot, and refreshes the equipment label through
 * GetLibelle and UpdateLabel. InitialiserValeursCaracteristiques fills in missing values from the
 * stored defaults for the characteristics of the equipment's patrimoine type, leaving existing
 * values as they are. Both methods run their saves inside one database transaction on the shared
 * Context, and save early so new rows get their keys before dependent rows copy them. A small
 * helper builds the dotted CodeComplet path of an equipment's current affectation from its
 * parent's path.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Data.SQLite;
using System.Linq;
using System.Collections.Concurrent;


namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Service patrimoine, le service est pour le moment affubluée de méthode sur la partie 
    /// valeur Caractéristique car le concept n'est pas encore défini
    /// </summary>
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Builds the dotted path stored in CodeComplet by appending this entity's Id and a
        /// trailing dot to the parent's path. A parent path of ".12." and an Id of 45 give
        /// ".12.45.", and a root entity with Id 12 gets ".12.". The Id is read as it stands when
        /// the method is called, and both the entity's and the parent's AffectationCourante are
        /// dereferenced, so both must be loaded.
        /// </summary>
        private void SetCodeCompletAffectationCourante<T>(T entity, Dalrozo.Data.Models.Patrimoine.PatrimoineEquipement patrimoinePere) where T : Dalrozo.Data.Models.Patrimoine.PatrimoineEquipement
        {
            if (patrimoinePere != null)
            {
                entity.AffectationCourante.CodeComplet = patrimoinePere.AffectationCourante.CodeComplet + entity.Id.ToString() + ".";
            }
            else
            {
                entity.AffectationCourante.CodeComplet = "." +
                                                         entity.Id.ToString() + ".";
            }
        }

        /// <summary>
        /// Permet de sauvegarder une caractéristique
        /// </summary>
        public PatrimoineEquipement CreateOrUpdateCaracteristique(int patrimoineId, Caracteristique caracteristique, string value)
        {
            // Only equipment with a type code and at least one affectation passes the filter, so
            // the id must name such an equipment. The includes bring in the existing value rows
            // with their characteristic, list entry and multi-list links.
            PatrimoineEquipement patrimoineEquipement = this.Set<PatrimoineEquipement>()
                .Where(x => x.CodeTypeEquipement != null && x.Affectations.Any())
                .Include("Caracteristiques.Caracteristique")
                .Include("Caracteristiques.CaracteristiqueListe")
                .Include("Caracteristiques.EquipementValeurCaracteristiqueListes.EquipementValeurCaracteristique")
                .FirstOrDefault(x => x.Id == patrimoineId);

            // If several value rows exist for this characteristic, only the first is updated. A
            // null result means the equipment has no value for this characteristic yet.
            EquipementValeurCaracteristique valeurCaracteristique = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == caracteristique.Id);

            // Every SaveChanges below runs inside this transaction. If anything throws before
            // Commit, disposing the transaction rolls back the new value row, the parsed value and
            // any relevé together.
            using (var dbContextTransaction = Context.Database.BeginTransaction())
            {
                if (valeurCaracteristique == null)
                {
                    // DateReleve is stamped with the local clock when the row is created; a
                    // later relevé of this value stamps it again with the current time.
                    valeurCaracteristique = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique
                    {
                        CaracteristiqueId = caracteristique.Id,
                        DateReleve = DateTime.Now,
                        PatrimoineId = patrimoineEquipement.Id
                    });
                    patrimoineEquipement.Caracteristiques.Add(valeurCaracteristique);
                }

                // This first save gives a newly added value row its database Id, which the
                // multi-list links and the relevé join row below copy into their foreign keys.
                Context.SaveChanges();

                // The text in value is read according to the characteristic's value type. Types
                // without a case here leave the row's stored value unchanged but still go through
                // the saves, the relevé and the label steps.
                switch (caracteristique.TypeValeurCaracteristique)
                {
                    case TypeValeurCaracteristique.LongString:
                    case TypeValeurCaracteristique.CodePostal:
                    case TypeValeurCaracteristique.Coordonnees:
                    case TypeValeurCaracteristique.LocalitePostale:
                    case TypeValeurCaracteristique.VilleFrance:
                        valeurCaracteristique.ValeurTexte = value;
                        break;
                    // Dates arrive as eight digits: day, then month, then a four-digit year. An
                    // empty string or any other length leaves ValeurDate unchanged. Non-digit text
                    // makes Convert.ToInt32 throw, and an impossible day or month makes the
                    // DateTime constructor throw.
                    case TypeValeurCaracteristique.Date:
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (value.Length == 8)
                            {
                                int day = Convert.ToInt32(value.Substring(0, 2));
                                int month = Convert.ToInt32(value.Substring(2, 2));
                                int year = Convert.ToInt32(value.Substring(4, 4));

                                valeurCaracteristique.ValeurDate = new DateTime(year, month, day);
                            }
                        }
                        break;
                    // Times arrive as four digits, hours then minutes, and are placed on today's
                    // date from the local clock, so "0930" gives today at 09:30. Hours above 23
                    // are not rejected, so "2500" rolls over to 01:00 the next day. Other lengths
                    // leave ValeurDate unchanged.
                    case TypeValeurCaracteristique.Heure:
                        if (!string.IsNullOrEmpty(value) && value.Length == 4)
                        {
                            int hour = Convert.ToInt32(value.Substring(0, 2));
                            int minute = Convert.ToInt32(value.Substring(2, 2));

                            valeurCaracteristique.ValeurDate = DateTime.Now.Date.AddHours(hour).AddMinutes(minute);
                        }
                        break;
                    // An empty value stores zero rather than null. Convert.ToDecimal follows the
                    // current culture, so whether "1,5" or "1.5" parses as one and a half depends
                    // on that culture.
                    case TypeValeurCaracteristique.Decimal:
                    case TypeValeurCaracteristique.PourcentageAvancement:
                        if (!string.IsNullOrEmpty(value))
                        {
                            valeurCaracteristique.ValeurNumerique = Convert.ToDecimal(value);
                        }
                        else
                        {
                            valeurCaracteristique.ValeurNumerique = (decimal)0;
                        }
                        break;
                    // The text is parsed as a whole number and stored in the decimal column, so
                    // "1.5" throws a FormatException instead of being rounded. An empty value
                    // stores zero.
                    case TypeValeurCaracteristique.Int32:
                        if (!string.IsNullOrEmpty(value))
                        {
                            valeurCaracteristique.ValeurNumerique = Convert.ToInt32(value);
                        }
                        else
                        {
                            valeurCaracteristique.ValeurNumerique = (decimal)0;
                        }
                        break;
                    // Money text is parsed as a decimal number, following the current culture.
                    case TypeValeurCaracteristique.Money:
                        if (!string.IsNullOrEmpty(value))
                        {
                            valeurCaracteristique.ValeurNumerique = Convert.ToDecimal(value);
                        }
                        else
                        {
                            valeurCaracteristique.ValeurNumerique = (decimal)0;
                        }
                        break;
                    // For single-choice list types the text is the Id of the chosen list entry. An
                    // empty value clears the choice to null.
                    case TypeValeurCaracteristique.Int32ValeurListe:
                    case TypeValeurCaracteristique.ValeurListe:
                    case TypeValeurCaracteristique.Building:
                    case TypeValeurCaracteristique.Station:
                    case TypeValeurCaracteristique.Ligne:
                    case TypeValeurCaracteristique.Operateur:
                        if (!string.IsNullOrEmpty(value))
                        {
                            valeurCaracteristique.CaracteristiqueListeId = Convert.ToInt32(value);
                        }
                        else
                        {
                            valeurCaracteristique.CaracteristiqueListeId = null;
                        }

                        break;
                    // Existing links are cleared first, so the new value fully replaces the
                    // previous selection. The text is a dot-separated list of entry Ids: "3.7.12"
                    // gives links to 3, 7 and 12. Empty segments are dropped, so ".3..7." gives 3
                    // and 7. Duplicates give duplicate links, and an empty value leaves no
                    // selection.
                    case TypeValeurCaracteristique.MultipleValeurListe:
                        valeurCaracteristique.EquipementValeurCaracteristiqueListes.Clear();
                        if (!string.IsNullOrEmpty(value))
                        {
                            var arr = value.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var item in arr)
                            {
                                // The link takes the value row's Id, which the earlier save made
                                // real for a new row.
                                valeurCaracteristique.EquipementValeurCaracteristiqueListes.Add(new EquipementValeurCaracteristiqueListe() { CaracteristiqueListeId = Convert.ToInt32(item), EquipementValeurCaracteristiqueId = valeurCaracteristique.Id });
                            }
                        }
                        break;
                }

                // Saves the parsed value before it is copied into the relevé snapshot.
                Context.SaveChanges();

                // Si la valeur doit être relevée
                if (caracteristique.Releve)
                {
                    IDbSet<ValeurCaracteristiqueReleve> dbSetValeurCaracteristiqueReleve = this.Set<ValeurCaracteristiqueReleve>();

                    // The snapshot copies all four value fields whatever the type, so fields that
                    // the type does not use are copied as they stand.
                    ValeurCaracteristiqueReleve valeurCaracteristiqueReleve = new ValeurCaracteristiqueReleve();
                    valeurCaracteristiqueReleve.CaracteristiqueListeId = valeurCaracteristique.CaracteristiqueListeId;
                    valeurCaracteristiqueReleve.ValeurNumerique = valeurCaracteristique.ValeurNumerique;
                    valeurCaracteristiqueReleve.ValeurTexte = valeurCaracteristique.ValeurTexte;
                    valeurCaracteristiqueReleve.ValeurDate = valeurCaracteristique.ValeurDate;

                    // The value's DateReleve is stamped with the current time, and the relevé
                    // takes that date.
                    valeurCaracteristique.DateReleve = GetCurrentDateTime();
                    valeurCaracteristiqueReleve.DateReleve = valeurCaracteristique.DateReleve;

                    dbSetValeurCaracteristiqueReleve.Add(valeurCaracteristiqueReleve);

                    // For multi-choice values, each selected entry is copied into the relevé as
                    // its own list row.
                    if (valeurCaracteristique.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.MultipleValeurListe)
                    {
                        IDbSet<ValeurCaracteristiqueListeReleve> valeurCaracteristiqueListeReleves = this.Set<ValeurCaracteristiqueListeReleve>();

                        foreach (var item in valeurCaracteristique.EquipementValeurCaracteristiqueListes)
                        {
                            var valeurCaracteristiqueListeReleve = new ValeurCaracteristiqueListeReleve();
                            // The relevé has not been saved yet, so its Id is still the default.
                            // Setting the Releve navigation as well is what lets the context fill
                            // in the real key on save.
                            valeurCaracteristiqueListeReleve.ReleveId = valeurCaracteristiqueReleve.Id;
                            valeurCaracteristiqueListeReleve.Releve = valeurCaracteristiqueReleve;
                            valeurCaracteristiqueListeReleve.CaracteristiqueListeId = item.CaracteristiqueListeId;

                            valeurCaracteristiqueListeReleves.Add(valeurCaracteristiqueListeReleve);

                            // The relevé was created with new here, so its list collection is
                            // created on first use when it is null.
                            if (valeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves == null)
                            {
                                valeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves = new List<ValeurCaracteristiqueListeReleve>();
                            }
                            valeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves.Add(valeurCaracteristiqueListeReleve);
                        }
                    }


                    // A join row ties the value row to this relevé. It sets both keys and
                    // navigations for the same reason as the list rows. It is added both to the
                    // set and to the value's collection, so the in-memory graph returned to the
                    // caller includes it.
                    IDbSet<EquipementReleveCaracteristique> dbSetEquipementReleveCaracteristique = this.Set<EquipementReleveCaracteristique>();

                    var equipementReleveCaracteristique = new EquipementReleveCaracteristique();
                    equipementReleveCaracteristique.EquipementValeurCaracteristiqueId = valeurCaracteristique.Id;
                    equipementReleveCaracteristique.EquipementValeurCaracteristique = valeurCaracteristique;
                    equipementReleveCaracteristique.ValeurCaracteristiqueReleveId = valeurCaracteristiqueReleve.Id;
                    equipementReleveCaracteristique.ValeurCaracteristiqueReleve = valeurCaracteristiqueReleve;

                    dbSetEquipementReleveCaracteristique.Add(equipementReleveCaracteristique);

                    valeurCaracteristique.EquipementReleveCaracteristiques.Add(equipementReleveCaracteristique);
                }

                // Only the changed characteristic's Id is passed. A non-empty result replaces the
                // equipment's label, while null or empty leaves the label as it was.
                string newLabel = GetLibelle(patrimoineEquipement, new List<int>() { caracteristique.Id });
                if (!string.IsNullOrEmpty(newLabel))
                {
                    UpdateLabel(patrimoineEquipement, newLabel);
                }

                // This final save writes the relevé rows, the join rows and the label change, and
                // only then is the transaction committed.
                Context.SaveChanges();
                dbContextTransaction.Commit();
            }

            // The returned equipment is the tracked instance, with its value collection updated in
            // memory.
            return patrimoineEquipement;
        }

        /// <summary>
        /// Creates value rows from the stored defaults for each characteristic of the equipment's
        /// patrimoine type that has a default but no value yet. Existing values are never
        /// overwritten, so a second call adds nothing for characteristics that are already filled.
        /// When createReleve is set, each created value flagged Releve also gets a relevé snapshot.
        /// </summary>
        public PatrimoineEquipement InitialiserValeursCaracteristiques(int patrimoineId, bool createReleve)
        {
            // Unlike the filter in CreateOrUpdateCaracteristique, no type code or affectation is
            // required here. The includes load the existing values with their relevés, so the
            // lookup below sees every value the equipment already has.
            PatrimoineEquipement patrimoineEquipement = this.Set<PatrimoineEquipement>()
                .Include(x => x.NaturePatrimoine)
                .Include(x => x.BonsRoleTiers)
                .Include(x => x.Affectations)
                .Include(x => x.Adresses.Select(e => e.Adresse))
                .Include("Caracteristiques.Caracteristique")
                .Include("Caracteristiques.EquipementValeurCaracteristiqueListes.EquipementValeurCaracteristique")
                .Include("Caracteristiques.EquipementReleveCaracteristiques.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves")
                .FirstOrDefault(x => x.Id == patrimoineId);

            // The characteristics are read untracked and chosen by matching their category's
            // TypePatrimoine with the equipment's. The query runs at the ToList in the loop.
            IQueryable<Caracteristique> caracteristiques = this.Set<Caracteristique>().Include(c => c.CategorieCaracteristique).AsNoTracking()
                .Where(x => x.CategorieCaracteristique.TypePatrimoine == patrimoineEquipement.TypePatrimoine);
            // All defaults are loaded into memory once, so each characteristic's default is found
            // without another query. If several defaults share a characteristic, the first one is
            // used.
            List<CaracteristiqueValeurDefaut> caracteristiquesDefaut = this.Set<CaracteristiqueValeurDefaut>().AsNoTracking().ToList();

            using (var dbContextTransaction = Context.Database.BeginTransaction())
            {
                foreach (var caracteristique in caracteristiques.ToList())
                {
                    CaracteristiqueValeurDefaut valeurDefaut =
                    caracteristiquesDefaut.FirstOrDefault(x => x.CaracteristiqueId == caracteristique.Id);

                    EquipementValeurCaracteristique valeurCaracteristique =
                        patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == caracteristique.Id);

                    // A characteristic without a default gets no value row at all.
                    if (valeurDefaut != null && valeurCaracteristique == null)
                    {
                        valeurCaracteristique = this.Set<EquipementValeurCaracteristique>().Add(new EquipementValeurCaracteristique
                        {
                            CaracteristiqueId = caracteristique.Id,
                            DateReleve = DateTime.Now,
                            PatrimoineId = patrimoineEquipement.Id
                        });
                        patrimoineEquipement.Caracteristiques.Add(valeurCaracteristique);

                        // Copies the default field that matches the value type.
                        // MultipleValeurListe has no case, so its defaults create no list links. A
                        // list default without an entry Id leaves the choice empty.
                        switch (caracteristique.TypeValeurCaracteristique)
                        {
                            case TypeValeurCaracteristique.LongString:
                            case TypeValeurCaracteristique.CodePostal:
                            case TypeValeurCaracteristique.Coordonnees:
                            case TypeValeurCaracteristique.LocalitePostale:
                            case TypeValeurCaracteristique.VilleFrance:
                                valeurCaracteristique.ValeurTexte = valeurDefaut.ValeurTexte;
                                break;
                            case TypeValeurCaracteristique.Date:
                            case TypeValeurCaracteristique.Heure:
                                valeurCaracteristique.ValeurDate = valeurDefaut.ValeurDate;
                                break;
                            case TypeValeurCaracteristique.Decimal:
                            case TypeValeurCaracteristique.Int32:
                            case TypeValeurCaracteristique.Money:
                            case TypeValeurCaracteristique.PourcentageAvancement:
                                valeurCaracteristique.ValeurNumerique = valeurDefaut.ValeurNumerique;
                                break;
                            case TypeValeurCaracteristique.Int32ValeurListe:
                            case TypeValeurCaracteristique.ValeurListe:
                            case TypeValeurCaracteristique.Building:
                            case TypeValeurCaracteristique.Station:
                            case TypeValeurCaracteristique.Ligne:
                            case TypeValeurCaracteristique.Operateur:
                                if (valeurDefaut.CaracteristiqueListeId.HasValue)
                                {
                                    valeurCaracteristique.CaracteristiqueListeId = valeurDefaut.CaracteristiqueListeId;
                                }
                                break;
                        }
                        // Each characteristic is saved on its own, so the new row has its Id
                        // before the relevé join row copies it.
                        Context.SaveChanges();

                        // Si la valeur doit être relevée
                        if (createReleve && caracteristique.Releve)
                        {
                            IDbSet<ValeurCaracteristiqueReleve> dbSetValeurCaracteristiqueReleve = this.Set<ValeurCaracteristiqueReleve>();

                            ValeurCaracteristiqueReleve valeurCaracteristiqueReleve = new ValeurCaracteristiqueReleve();
                            valeurCaracteristiqueReleve.CaracteristiqueListeId = valeurCaracteristique.CaracteristiqueListeId;
                            valeurCaracteristiqueReleve.ValeurNumerique = valeurCaracteristique.ValeurNumerique;
                            valeurCaracteristiqueReleve.ValeurTexte = valeurCaracteristique.ValeurTexte;
                            valeurCaracteristiqueReleve.ValeurDate = valeurCaracteristique.ValeurDate;

                            // The row's DateReleve was set at creation just above, so the relevé
                            // takes that creation time. CreateOrUpdateCaracteristique instead
                            // stamps it again with GetCurrentDateTime.
                            if (valeurCaracteristique.DateReleve.HasValue)
                            {
                                valeurCaracteristiqueReleve.DateReleve = valeurCaracteristique.DateReleve;
                            }
                            else
                            {
                                valeurCaracteristiqueReleve.DateReleve = GetCurrentDateTime();
                            }

                            dbSetValeurCaracteristiqueReleve.Add(valeurCaracteristiqueReleve);

                            if (caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.MultipleValeurListe)
                            {
                                IDbSet<ValeurCaracteristiqueListeReleve> valeurCaracteristiqueListeReleves = this.Set<ValeurCaracteristiqueListeReleve>();

                                foreach (var item in valeurCaracteristique.EquipementValeurCaracteristiqueListes)
                                {
                                    var valeurCaracteristiqueListeReleve = new ValeurCaracteristiqueListeReleve();
                                    valeurCaracteristiqueListeReleve.ReleveId = valeurCaracteristiqueReleve.Id;
                                    valeurCaracteristiqueListeReleve.Releve = valeurCaracteristiqueReleve;
                                    valeurCaracteristiqueListeReleve.CaracteristiqueListeId = item.CaracteristiqueListeId;

                                    valeurCaracteristiqueListeReleves.Add(valeurCaracteristiqueListeReleve);

                                    if (valeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves == null)
                                    {
                                        valeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves = new List<ValeurCaracteristiqueListeReleve>();
                                    }
                                    valeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves.Add(valeurCaracteristiqueListeReleve);
                                }
                            }


                            IDbSet<EquipementReleveCaracteristique> dbSetEquipementReleveCaracteristique = this.Set<EquipementReleveCaracteristique>();

                            var equipementReleveCaracteristique = new EquipementReleveCaracteristique();
                            equipementReleveCaracteristique.EquipementValeurCaracteristiqueId = valeurCaracteristique.Id;
                            equipementReleveCaracteristique.EquipementValeurCaracteristique = valeurCaracteristique;
                            equipementReleveCaracteristique.ValeurCaracteristiqueReleveId = valeurCaracteristiqueReleve.Id;
                            equipementReleveCaracteristique.ValeurCaracteristiqueReleve = valeurCaracteristiqueReleve;

                            dbSetEquipementReleveCaracteristique.Add(equipementReleveCaracteristique);

                            valeurCaracteristique.EquipementReleveCaracteristiques.Add(equipementReleveCaracteristique);
                            // Each relevé is saved as soon as it is built, inside the same
                            // transaction.
                            Context.SaveChanges();
                        }
                    }
                }

                // One commit covers every characteristic, so a failure on any of them rolls back
                // all rows created by this call.
                dbContextTransaction.Commit();
            }

            // Returns the tracked equipment, whose value collection now includes the rows created
            // here.
            return patrimoineEquipement;
        }

    }
}
