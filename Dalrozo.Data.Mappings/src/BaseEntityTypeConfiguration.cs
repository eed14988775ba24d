/*
 * Base for the entity mappings: it holds sequence, numbering and external numbering settings that
 * subclass constructors may set, and it upper-cases table names passed to its ToTable.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings
{
    public abstract class BaseEntityTypeConfiguration<TEntityType>
        : EntityTypeConfiguration<TEntityType> where TEntityType : class
    {

        public CodeSequence CodeSequence { get; protected set; }

        public CodeNumerotation CodeNumerotation { get; protected set; }

        public TypeNumerotationExterne TypeNumerotationExterne { get; protected set; }

        /// <summary>
        /// This hides the base method rather than overriding it, so the upper-casing applies only
        /// to calls bound through this class.
        /// </summary>
        public new EntityTypeConfiguration<TEntityType> ToTable(string tableName)
        {
            return base.ToTable(tableName.ToUpper());
        }
    }
}
