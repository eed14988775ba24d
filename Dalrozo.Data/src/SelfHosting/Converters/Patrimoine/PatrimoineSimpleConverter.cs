/*
 * AutoMapper type converter that builds a new simple summary of a patrimony, copying identity,
 * dates, nature, type, label and three numbers while ignoring any passed destination.
 */
using System;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class PatrimoineSimpleConverter : IPatrimoineSimpleConverter
    {
        public PatrimoineSimple Convert(Models.Patrimoine.Patrimoine source, PatrimoineSimple destination,
            ResolutionContext context)
        {
            var o = new PatrimoineSimple();
            o.Id = source.Id;
            o.TimeStamp = source.TimeStamp;
            o.DateEntree = source.DateEntree;
            o.DateSortie = source.DateSortie;

            o.NaturePatrimoineId = source.NaturePatrimoineId;
            // The patrimony type enum is stored as its int value.
            o.TypePatrimoineId = (int)source.TypePatrimoine;
            o.Libelle = source.Libelle;
            o.NumeroPatrimoine1= source.NumeroPatrimoine1;
            o.NumeroPatrimoine2 = source.NumeroPatrimoine2;
            o.NumeroPatrimoine3 = source.NumeroPatrimoine3;

            // A non-empty first number is appended to the label in parentheses, so label "Pompe"
            // with number "P12" gives "Pompe (P12)"; a null label becomes " (P12)".
            if (!string.IsNullOrEmpty(o.NumeroPatrimoine1))
            {
                o.Libelle += " (" + o.NumeroPatrimoine1 + ")";
            }
            return o;
        }
    }
}
