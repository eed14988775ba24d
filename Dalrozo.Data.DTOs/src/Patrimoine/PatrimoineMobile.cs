/*
 * Abstract base of mobile asset DTOs mapped from Patrimoine, holding labels, type, parent, three
 * numbers, flags, quantity, nature, state and attachments. KnownType names nine subclasses,
 * including the vehicle and HOM ones, so DataContractSerializer accepts them where
 * PatrimoineMobile is declared. Subclasses may replace the source type with their own AutoMapper
 * attribute.
 */
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [KnownType(typeof(BatimentMobile))]
    [KnownType(typeof(EspaceVertMobile))]
    [KnownType(typeof(VoirieMobile))]
    [KnownType(typeof(ElementDeclaratifPatrimoineMobile))]
    [KnownType(typeof(ParcAuto.VehiculeMobile))]
    [KnownType(typeof(HOM.HabillementMobile))]
    [KnownType(typeof(HOM.OutillageMobile))]
    [KnownType(typeof(HOM.MaterielMobile))]
    [KnownType(typeof(SiteMobile))]
    [AutoMapper(typeof(Models.Patrimoine.Patrimoine))]
    public abstract class PatrimoineMobile : DTO
    {
        public string Text { get; set; }
        public string Libelle { get; set; }
        public string CompleteText { get; set; }
        /// <summary>
        /// An int, as in PatrimoineDTO, not the TypePatrimoine enum.
        /// </summary>
        public int TypePatrimoine { get; set; }

        [AutoMapperValueResolver(typeof(IPatrimoinePereIdValueResolver))]
        public int? PatrimoinePereId { get; set; }

        public string NumeroPatrimoine1 { get; set; }
        public string NumeroPatrimoine2 { get; set; }
        public string NumeroPatrimoine3 { get; set; }
        public string CodeAnalytique { get; set; }
        public bool Autorise { get; set; }

        public bool Affiche { get; set; }
        
        /// <summary>
        /// Set to 1 whenever a new instance is constructed, and tagged with its own resolver type.
        /// </summary>
        [AutoMapperValueResolver(typeof(IPatrimoineMobileQuantiteValueResolver))]
        public decimal Quantite { get; set; } = 1m;
        public int? NaturePatrimoineId { get; set; }
        /// <summary>
        /// Present on this mobile base but not on PatrimoineDalrozoDb.
        /// </summary>
        public bool ArchiveMobile { get; set; }
        public int? EtatPatrimoineId { get; set; }
               

        public ICollection<PieceJointe> PiecesJointes { get; set; }

    }
}
