/*
 * Declares two numbering contracts: one returns the next number for a numbering id, the other
 * checks whether an external numbering type exists and returns its next number, both working
 * against a given context and date.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalrozo.Utils;
namespace Dalrozo.Data.Numbering
{
    public interface INumberingService
    {
        string GetNextNumber(IDalrozoDbContext dalrozoDbContext, int numberingId, DateTime currentDateTime);
    }

    public interface INumerotationExterneService
    {
        bool DoesNumerotationExterneExist(IDalrozoDbContext dalrozoDbContext, short typeNumerotationExterne);
        string GetNextNumber(IDalrozoDbContext dalrozoDbContext, short typeNumerotationExterne, DateTime currentDateTime, string libelleNaturePatrimoine = null);
    }
}
