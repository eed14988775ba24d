using CodeBarre.BusinessLayer;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service de code barre
    /// </summary>
    public interface ICodeBarreService : IService
    {

        /// <summary>
        /// On créé un lot estampillé 'MonaLisa' (SourceOrigine = MonaLisa+NomDuModule)
        /// Avec comme code magasin + code article le colis
        /// Code magasin + Code article + nomenclature + numero de série 
        /// Si le lot existe déjà on vérifie que l'état est 'recu'
        /// OU si l'état est stockable
        /// Et si l'état est stockable on créé un mouvement de stock stocké par mona lisa
        /// Si l'état est stockable et que c'est un matériel Dalrozo, on créé aussi un patrimoine et un articleInventorie 
        /// Avec le mouvement de stock et le patrimoine
        /// Pour les matériels Dalrozo en état mis au stock, on envoi des notifications
        /// </summary>
        /// <param name="operations"></param>
        /// <param name="throwExceptions"></param>
        void AddOperations(List<Operation> operations, bool throwExceptions);
    }
}
