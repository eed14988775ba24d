/*
 * Declares the generic service contracts. IServiceBase fits any TimeStampedEntity: Queries takes
 * an optional upsize timestamp, and it adds added, updated, deleted and after-save hooks.
 * BeforeAdd, with or without a DTO, and BeforeModify return an entity. IService narrows the type
 * to Entity and adds GetById by integer id and GetIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Data.Entity;

namespace Dalrozo.Data.Services
{
    public interface IServiceBase<TEntity> : IService where TEntity : TimeStampedEntity
    {
        IQueryable<TEntity> Queries(DateTime? upsizeTs = null);
        void OnAdded(TEntity entity);
        void OnUpdated(TEntity entity);
        void OnDeleted(TEntity entity);
        TEntity BeforeAdd(TEntity entity, DTO dto);
        TEntity BeforeAdd(TEntity entity);
        TEntity BeforeModify(TEntity entity);
        void OnAfterAdded(TEntity entity);
        void OnAfterUpdated(TEntity entity);
    }

    public interface IService<TEntity> : IServiceBase<TEntity> where TEntity : Entity
    {
        TEntity GetById(int id);
        IEnumerable<int> GetIds();
    }
}
