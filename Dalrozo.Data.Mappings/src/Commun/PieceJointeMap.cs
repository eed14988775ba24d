/*
 * Maps attachment metadata onto the Pieces_Jointes table and assigns the entity's CodeSequence
 * value on the shared base configuration. String columns get length limits, for example 512
 * characters for the file name, and Entity Framework applies these limits in both the schema and
 * validation.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Mappings.Commun
{
    public class PieceJointeMap : DalrozoEntityTypeConfiguration<PieceJointe>
    {
        public PieceJointeMap()
        {
            ToTable("Pieces_Jointes");
            CodeSequence = Models.Configuration.CodeSequence.PIECEJOINTE;

            Property(pj => pj.Id).HasColumnName("code_pj");
            Property(pj => pj.NomDuFichier).HasColumnName("filename").HasMaxLength(512);

            Property(pj => pj.Libelle).HasColumnName("libelle").HasMaxLength(150);
            Property(pj => pj.Description).HasColumnName("description").HasMaxLength(150);
            Property(pj => pj.CodeGED).HasColumnName("code_GED").HasMaxLength(50);
            Property(pj => pj.TypePieceJointe).HasColumnName("code_type_pj");
            Property(pj => pj.StatutPieceJointe).HasColumnName("status");
            // Fichier and MimeType are excluded from the model, so Entity Framework neither loads
            // them from nor saves them to the table, and any value they hold has to be set by
            // other code.
            Ignore(pj => pj.Fichier);
            Ignore(pj => pj.MimeType);
        }
    }
}
