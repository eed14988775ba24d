/*
 * Describes an attachment: file name, label, description, GED identifier and optional type.
 */
using System;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(PieceJointe))]
    public class PieceJointeOdataDTO : DTO
    {
        [Odata("Nom du fichier")]
        public string NomDuFichier { get; set; }

        [Odata("Libellé")]
        public string Libelle { get; set; }

        [Odata("Description")]
        public string Description { get; set; }

        /// <summary>
        /// IgnoreMap keeps AutoMapper from filling the file bytes and the MIME type from the
        /// entity, so they have to be set separately when needed.
        /// </summary>
        [IgnoreMap]
        [Odata("Donées du fichier")]
        public byte[] Fichier { get; set; }

        [IgnoreMap]
        [Odata("Type mime du fichier")]
        public string MimeType { get; set; }

        [Odata("Identifiant GED")]
        public string CodeGED { get; set; }

        public TypePieceJointe? TypePieceJointe { get; set; }
    }
}
