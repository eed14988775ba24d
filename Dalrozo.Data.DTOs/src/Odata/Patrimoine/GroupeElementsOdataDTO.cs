/*
 * Group of elements mapped from GroupeElements that reports GROUPE_ELEMENTS and nests under an
 * optional parent group.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(GroupeElements))]
    public class GroupeElementsOdataDTO : ElementBaseOdataDTO
    {
        public override TypeElement TypeElement { get { return TypeElement.GROUPE_ELEMENTS; } }
        public int? ParentId { get; set; }
        public virtual GroupeElementsOdataDTO Parent { get; set; }
    }
}
