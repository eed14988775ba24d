/*
 * Declares how an attachment is linked to an object by id: a generic form limited to BonEntity
 * types, and dedicated forms for patrimoine and demande de fourniture.
 */
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    public interface IPiecesJointesService : IService<PieceJointe>
    {
        void Link<T>(PieceJointe pj, int objectId) where T : BonEntity;
        void LinkPatrimoine(PieceJointe pj, int patrimoineId);
        void LinkDemandeFourniture(PieceJointe pj, int demandeFournitureId);
    }
}
