/*
 * Writes map coordinates and an image URL onto a piece of equipment as characteristic rows, each
 * an EquipementValeurCaracteristique keyed by a CaracteristiqueId. The id used depends on whether
 * the equipment is a POTEAU, a COFFRET or a LUMINAIRE. UpdateLatitudeLongitude looks the equipment
 * up by id and writes both coordinates. UpdateCaracteristiquesSIG works on an equipment object the
 * caller already holds and writes only the values it is given. Both run the same find-or-create
 * step per characteristic, call Context.SaveChanges once and return the equipment, with latitude
 * going into the X characteristic and longitude into the Y one.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {

        // Applique laltitude et/ou la longitude d'un patrimoine
        public PatrimoineEquipement UpdateLatitudeLongitude(int patrimoineId, decimal latitude, decimal longitude)
        {
            // Récupération de l'équipement dans le contexte Equipement
            var patrimoineEquipement = Set<PatrimoineEquipement>().FirstOrDefault(x => x.Id == patrimoineId);
            // An unknown id returns null before anything is saved, so callers must treat null as
            // "not found" rather than as a failed write.
            if (patrimoineEquipement != null)
            {
                // Each branch below differs only in the pair of CaracteristiqueEnum ids it
                // targets. Any other TypePatrimoine matches no branch, so nothing is changed, but
                // SaveChanges still runs and the equipment is returned.
                if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.POTEAU)
                {
                    // FirstOrDefault takes the first row with the wanted id. If several rows share
                    // that id, only the first is updated and the others keep their old value.
                    var caracLatitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_X)));
                    // No row yet for this characteristic on this equipment, so one is created.
                    // Otherwise the existing row is reused, which keeps one value per
                    // characteristic after repeated calls.
                    if (caracLatitude == null)
                    {
                        // DateReleve is stamped with the local time only when the row is created.
                        // The update branches below change the value but leave the original date
                        // untouched.
                        caracLatitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_X)), DateReleve = DateTime.Now, ValeurNumerique = latitude };
                        patrimoineEquipement.Caracteristiques.Add(caracLatitude);
                    }
                    else
                    {
                        // Only the numeric value is overwritten here. PatrimoineId,
                        // CaracteristiqueId and DateReleve of the existing row stay as they were.
                        caracLatitude.ValeurNumerique = latitude;
                    }
                    // Longitude is stored under the Y characteristic, mirroring latitude under X.
                    // For example, latitude 45.76 and longitude 4.83 on a pole end up as SHAPE_X =
                    // 45.76 and SHAPE_Y = 4.83.
                    var caracLongitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_Y)));
                    if (caracLongitude == null)
                    {
                        // Same find-or-create rule as for latitude. The new row is linked both
                        // through PatrimoineId and by being added to the equipment's collection.
                        caracLongitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_Y)), DateReleve = DateTime.Now, ValeurNumerique = longitude };
                        patrimoineEquipement.Caracteristiques.Add(caracLongitude);
                    }
                    else
                    {
                        caracLongitude.ValeurNumerique = longitude;
                    }
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.COFFRET)
                {
                    // Cabinets use their own COFFRETS_BT ids, so a coordinate written for one type
                    // is never read back under another type's characteristic.
                    var caracLatitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_X)));
                    if (caracLatitude == null)
                    {
                        caracLatitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_X)), DateReleve = DateTime.Now, ValeurNumerique = latitude };
                        patrimoineEquipement.Caracteristiques.Add(caracLatitude);
                    }
                    else
                    {
                        caracLatitude.ValeurNumerique = latitude;
                    }
                    var caracLongitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_Y)));
                    if (caracLongitude == null)
                    {
                        caracLongitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_Y)), DateReleve = DateTime.Now, ValeurNumerique = longitude };
                        patrimoineEquipement.Caracteristiques.Add(caracLongitude);
                    }
                    else
                    {
                        caracLongitude.ValeurNumerique = longitude;
                    }
                }
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.LUMINAIRE)
                {
                    // Street lights use the COORDONNEE_X/Y ids instead of the DCLA_SHAPE ones used
                    // by poles and cabinets.
                    var caracLatitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_X)));
                    if (caracLatitude == null)
                    {
                        caracLatitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_X)), DateReleve = DateTime.Now, ValeurNumerique = latitude };
                        patrimoineEquipement.Caracteristiques.Add(caracLatitude);
                    }
                    else
                    {
                        caracLatitude.ValeurNumerique = latitude;
                    }
                    var caracLongitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_Y)));
                    if (caracLongitude == null)
                    {
                        caracLongitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_Y)), DateReleve = DateTime.Now, ValeurNumerique = longitude };
                        patrimoineEquipement.Caracteristiques.Add(caracLongitude);
                    }
                    else
                    {
                        caracLongitude.ValeurNumerique = longitude;
                    }
                }
                // A single SaveChanges commits every added or modified characteristic row
                // together, after all branches have run.
                Context.SaveChanges();
                return patrimoineEquipement;
            }

            // Reached only when no equipment matched patrimoineId.
            return null;
        }

        /// <summary>
        /// Applique les caractéristiques SIG d'un patrimoine
        /// </summary>
        /// <param name="patrimoineEquipement">patrimoine concerné</param>
        /// <param name="latitude">latitude en décimal</param>
        /// <param name="longitude">longitude en décimal</param>
        /// <param name="URLSig">URL de l'image SIG</param>
        public PatrimoineEquipement UpdateCaracteristiquesSIG(PatrimoineEquipement patrimoineEquipement, decimal? latitude = null, decimal? longitude = null, string URLSig = null)
        {
            // A null equipment returns null without touching the context or saving.
            if (patrimoineEquipement != null)
            {
                // COFFRET
                if (patrimoineEquipement.Caracteristiques == null)
                {
                    // Guarantees the collection exists before the lookups and Add calls below,
                    // which would otherwise fail on a null collection.
                    patrimoineEquipement.Caracteristiques = new List<EquipementValeurCaracteristique>();
                }
                // Each type branch handles latitude, longitude and URL independently. Any subset
                // of them can be supplied, and the others are left as stored.
                if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.COFFRET)
                {
                    // A null latitude means "leave unchanged", not "clear". For example, latitude
                    // 45.76 with longitude and URL left null on a cabinet writes only
                    // COFFRETS_BT_DCLA_SHAPE_X.
                    if (latitude.HasValue)
                    {
                        // Same find-or-create pattern as UpdateLatitudeLongitude. The first
                        // matching row is reused, otherwise a new one is added.
                        var caracLatitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_X)));
                        if (caracLatitude == null)
                        {
                            // The new row records the local time in DateReleve. Later updates
                            // through this method do not refresh it.
                            caracLatitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_X)), DateReleve = DateTime.Now, ValeurNumerique = latitude.Value };
                            patrimoineEquipement.Caracteristiques.Add(caracLatitude);
                        }
                        else
                        {
                            // Overwrites the stored coordinate of the existing row, keeping its
                            // original DateReleve.
                            caracLatitude.ValeurNumerique = latitude.Value;
                        }
                    }
                    if (longitude.HasValue)
                    {
                        var caracLongitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_Y)));

                        if (caracLongitude == null)
                        {
                            caracLongitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.COFFRETS_BT_DCLA_SHAPE_Y)), DateReleve = DateTime.Now, ValeurNumerique = longitude.Value };
                            patrimoineEquipement.Caracteristiques.Add(caracLongitude);
                        }
                        else
                        {
                            caracLongitude.ValeurNumerique = longitude.Value;
                        }
                    }

                    // A null or empty URL is skipped, so an existing image URL cannot be cleared
                    // through this method. A non-empty string replaces it as given, with no
                    // further check.
                    if (!string.IsNullOrEmpty(URLSig))
                    {
                        // The URL is a text characteristic, so it is stored in ValeurTexte rather
                        // than ValeurNumerique.
                        var caracURLSig = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.COFFRETS_BT_URL_IMAGE_SIG)));

                        if (caracURLSig == null)
                        {
                            // Creates the URL row with the same PatrimoineId and date stamping as
                            // the coordinate rows.
                            caracURLSig = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.COFFRETS_BT_URL_IMAGE_SIG)), DateReleve = DateTime.Now, ValeurTexte = URLSig };
                            patrimoineEquipement.Caracteristiques.Add(caracURLSig);
                        }
                        else
                        {
                            caracURLSig.ValeurTexte = URLSig;
                        }
                    }
                }
                // POTEAU
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.POTEAU)
                {
                    // Poles reuse the DCLA_SHAPE_X/Y ids also written by UpdateLatitudeLongitude,
                    // so both methods read and update the same rows for a given pole.
                    if (latitude.HasValue)
                    {
                        var caracLatitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_X)));
                        if (caracLatitude == null)
                        {
                            caracLatitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_X)), DateReleve = DateTime.Now, ValeurNumerique = latitude.Value };
                            patrimoineEquipement.Caracteristiques.Add(caracLatitude);
                        }
                        else
                        {
                            caracLatitude.ValeurNumerique = latitude.Value;
                        }
                    }
                    if (longitude.HasValue)
                    {
                        var caracLongitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_Y)));

                        if (caracLongitude == null)
                        {
                            caracLongitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.POTEAUX_DCLA_SHAPE_Y)), DateReleve = DateTime.Now, ValeurNumerique = longitude.Value };
                            patrimoineEquipement.Caracteristiques.Add(caracLongitude);
                        }
                        else
                        {
                            caracLongitude.ValeurNumerique = longitude.Value;
                        }
                    }
                    // Same URL rule as for cabinets, but the value goes under the pole-specific
                    // URL characteristic.
                    if (!string.IsNullOrEmpty(URLSig))
                    {
                        // The pole URL id is looked up on this equipment only, so a URL stored on
                        // another equipment is never touched.
                        var caracURLSig = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.POTEAUX_DCLA_URL_IMAGE_SIG)));

                        if (caracURLSig == null)
                        {
                            caracURLSig = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.POTEAUX_DCLA_URL_IMAGE_SIG)), DateReleve = DateTime.Now, ValeurTexte = URLSig };
                            patrimoineEquipement.Caracteristiques.Add(caracURLSig);
                        }
                        else
                        {
                            caracURLSig.ValeurTexte = URLSig;
                        }
                    }
                }
                // LUMINAIRE
                else if (patrimoineEquipement.TypePatrimoine == TypePatrimoine.LUMINAIRE)
                {
                    // Street lights follow the same optional-value rules, with the COORDONNEE_X/Y
                    // ids shared with UpdateLatitudeLongitude.
                    if (latitude.HasValue)
                    {
                        var caracLatitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_X)));
                        if (caracLatitude == null)
                        {
                            caracLatitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_X)), DateReleve = DateTime.Now, ValeurNumerique = latitude.Value };
                            patrimoineEquipement.Caracteristiques.Add(caracLatitude);
                        }
                        else
                        {
                            caracLatitude.ValeurNumerique = latitude.Value;
                        }
                    }
                    if (longitude.HasValue)
                    {
                        var caracLongitude = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_Y)));

                        if (caracLongitude == null)
                        {
                            caracLongitude = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.LUMINAIRES_PUBLICS_COORDONNEE_Y)), DateReleve = DateTime.Now, ValeurNumerique = longitude.Value };
                            patrimoineEquipement.Caracteristiques.Add(caracLongitude);
                        }
                        else
                        {
                            caracLongitude.ValeurNumerique = longitude.Value;
                        }
                    }

                    if (!string.IsNullOrEmpty(URLSig))
                    {
                        // The street light URL uses LUMINAIRE_URL_IMAGE_SIG, whose prefix differs
                        // from the LUMINAIRES_PUBLICS coordinate ids.
                        var caracURLSig = patrimoineEquipement.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == ((int)(CaracteristiqueEnum.LUMINAIRE_URL_IMAGE_SIG)));

                        if (caracURLSig == null)
                        {
                            caracURLSig = new EquipementValeurCaracteristique() { PatrimoineId = patrimoineEquipement.Id, CaracteristiqueId = ((int)(CaracteristiqueEnum.LUMINAIRE_URL_IMAGE_SIG)), DateReleve = DateTime.Now, ValeurTexte = URLSig };
                            patrimoineEquipement.Caracteristiques.Add(caracURLSig);
                        }
                        else
                        {
                            caracURLSig.ValeurTexte = URLSig;
                        }
                    }
                }

                // SaveChanges runs even when nothing was supplied or the type matched no branch.
                // In those cases the call simply commits whatever else the context already holds.
                Context.SaveChanges();
                return patrimoineEquipement;
            }

            // Reached only when the caller passed a null equipment.
            return null;
        }
    }
}
