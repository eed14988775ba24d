/*
 * AutoMapper type converter that builds a lightweight summary of a declared patrimony element. It
 * copies identity and date fields, then looks for an assignment to a parent equipment active at
 * the current moment and, if one exists, fills the parent's id, its two patrimony numbers and a
 * SIG code chosen by the parent's kind. The passed-in destination is not used; a new object is
 * returned on every call.
 */
using System;
using System.Linq;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Enums.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class ElementDeclaratifPatrimoineSimpleConverter : IElementDeclaratifPatrimoineSimpleConverter
    {
        public ElementDeclaratifPatrimoineSimple Convert(ElementDeclaratifPatrimoine source,
            ElementDeclaratifPatrimoineSimple destination, ResolutionContext context)
        {
            var o = new ElementDeclaratifPatrimoineSimple();
            o.Id = source.Id;
            o.TimeStamp = source.TimeStamp;
            o.Libelle = source.Libelle;
            // An assignment counts when its parent id and parent are both set, it started at or
            // before now, and it ends now or later or has no end; DateTime.Now is read anew in
            // each comparison and only the first match in collection order is used.
            var pafourgroup = source.Affectations.FirstOrDefault(paf =>
                paf.EquipementParentId != null && paf.EquipementParent != null && paf.DateDebut <= DateTime.Now &&
                (paf.DateFin >= DateTime.Now || paf.DateFin == null));
            if (pafourgroup != null)
            {
                // Value cannot throw here because the filter above already required a non-null
                // parent id.
                o.EquipementPereId = pafourgroup.EquipementParentId.Value;
                // Null or empty parent numbers both become an empty string, so these two fields
                // are never null when a parent was found.
                o.NumeroPatrimoine1Pere = !string.IsNullOrEmpty(pafourgroup.EquipementParent.NumeroPatrimoine1)
                    ? pafourgroup.EquipementParent.NumeroPatrimoine1
                    : string.Empty;
                o.NumeroPatrimoine2Pere = !string.IsNullOrEmpty(pafourgroup.EquipementParent.NumeroPatrimoine2)
                    ? pafourgroup.EquipementParent.NumeroPatrimoine2
                    : string.Empty;
                // Each parent kind keeps its SIG code under a different characteristic id; for any
                // other kind, or when that characteristic is missing, CodeSIGPere keeps its
                // default.
                if (pafourgroup.EquipementParent is Batiment)
                {
                    var vcpere = (pafourgroup.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(
                        pc => pc.CaracteristiqueId == CaracteristiquePropriete.SIG);
                    if (vcpere != null)
                    {
                        o.CodeSIGPere = vcpere.ValeurTexte;
                    }
                }
                else if (pafourgroup.EquipementParent is EspaceVert)
                {
                    var vcpere = (pafourgroup.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(
                        pc => pc.CaracteristiqueId == CaracteristiquePropriete.ObellicSIG);
                    if (vcpere != null)
                    {
                        o.CodeSIGPere = vcpere.ValeurTexte;
                    }
                }
                else if (pafourgroup.EquipementParent is Voirie)
                {
                    var vcpere = (pafourgroup.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(
                        pc => pc.CaracteristiqueId == CaracteristiquePropriete.VoirieSIG);
                    if (vcpere != null)
                    {
                        o.CodeSIGPere = vcpere.ValeurTexte;
                    }
                }
            }

            // Entry and exit dates are copied whether or not a current parent was found.
            o.DateEntree = source.DateEntree;
            o.DateSortie = source.DateSortie;
            return o;
        }
    }
}
