using AutoMapper;
using Dalrozo.Data.DTOs.Fluides;

namespace Dalrozo.Data.DTOs.Converters.Fluides
{
    public class IFFVentilConsoAfterMap
    {
    }
}
