/*
 * Attachment record mapped from PieceJointe, with its file name, label, description and CodeGED.
 */
using AutoMapper;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Commun
{
    [AutoMapper(typeof(PieceJointe))]
    public class PieceJointeDTO : IKey
    {
        /// <summary>
        /// Id is the member that satisfies IKey.
        /// </summary>
        public int Id { get; set; }
        public string NomDuFichier { get; set; }
        public string Libelle { get; set; }
        public string Description { get; set; }
        public string CodeGED { get; set; }
        /// <summary>
        /// Type and status are both nullable, so an attachment may carry neither.
        /// </summary>
        public TypePieceJointe? TypePieceJointe { get; set; }
        public StatutPieceJointe? StatutPieceJointe { get; set; }
    }
}
