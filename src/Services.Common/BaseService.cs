/*
 * Generic create, read, update and delete operations for any entity type T, each passed on to the
 * repository for T that the constructor takes from the unit of work. Most methods await one
 * repository call and return its result. Two methods add rules of their own and save right away:
 * Delete(int) does a soft delete and ToogleStatus flips the active flag. The Exists overload that
 * takes a predicate queries the repository's queryable directly. The rest leave saving to Save.
 */
using AutoMapper;
using Contract.Common;
using Entities.Models;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Services.Common
{

    /// <summary>
    /// T must be a class that implements IEntity, which supplies the IsDelete and IsActive flags
    /// that the soft delete and the status toggle read and write.
    /// </summary>
    public abstract class BaseService< T > : IBaseService< T > where T : class, IEntity
    {

        #region Private Fields

        private readonly IRepository< T > _repository;
        /// <summary>
        /// This stays null when the one-argument constructor is used, so a derived class that maps
        /// objects must call the two-argument constructor.
        /// </summary>
        protected readonly IMapper _mapper;

        #endregion Private Fields

        #region Constructor

        public BaseService(IUnitOfWork unitOfWork)
        {
            _repository = unitOfWork.GetRepository< T >();
        }

        public BaseService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _repository = unitOfWork.GetRepository<T>();
            _mapper = mapper;
        }

        #endregion Constructor

        #region Async methods

        public async Task Add(T entity)
        {
            await _repository.AddAsync(entity);
        }

        public async Task< IEnumerable< T > > GetAll()
        {
            return await _repository.GetAllAsync() ;
        }

        public async Task< T > GetById(int id)
        {
            return await _repository.GetByIdAsync(id);
        }

        public async Task Edit(T entity)
        {
            await _repository.EditAsync(entity);
        }

        public async Task Delete(T entity)
        {
            await _repository.DeleteAsync(entity);
        }

        public async Task DeleteAll()
        {
            // Every row is loaded through GetAll and the whole set is passed to DeleteRange. No
            // save is called in this method.
            var entities = _repository.GetAll().AsEnumerable();
            _repository.DeleteRange(entities);
        }

        public async Task TruncateEntity(T entity)
        {
            _repository.TruncateTable(entity);
        }

        /// <summary>
        /// This is a soft delete. It returns null when no entity has the id or the entity is
        /// already flagged deleted, and false while the entity is still active, so it must be
        /// blocked through ToogleStatus first. Otherwise it sets IsDelete, saves and returns true.
        /// The row itself is kept.
        /// </summary>
        public async Task<bool?> Delete(int id)
        {
            var entity = await this.GetById(id);
            if (entity == null || entity.IsDelete)
            {
                return null;
            }
            else if (entity.IsActive)
            {
                return false;
            }
            else
            {
                entity.IsDelete = true;
                await _repository.EditAsync(entity);
                await _repository.SaveAsync();
                return true;
            }

        }

        public async Task< bool > Exists(T entity)
        {
            return await _repository.Exists(entity);
        }

        /// <summary>
        /// To block and unblock an entity
        /// </summary>
        public async Task ToogleStatus(int id, bool isActive)
        {
            // An unknown id is ignored without an error. Otherwise the new flag is written and
            // saved at once through SaveAsync.
            var entity = await this.GetById(id);
            if (entity == null)
            {
                return;
            }
            entity.IsActive = isActive;
            await _repository.EditAsync(entity);
            await _repository.SaveAsync();
        }

        /// <summary>
        /// Saves entites in context
        /// </summary>
        public async Task Save()
        {
            await _repository.SaveAsync();
        }

        /// <summary>
        /// Determines whether an existing entry exists or not
        /// </summary>
        public async Task< bool > Exists(Expression< Func< T, bool > > filter)
        {
            // The predicate runs as an AnyAsync query on the repository's queryable, so Entity
            // Framework must be able to translate it.
            return await _repository.Query().AnyAsync(filter);
        }

        #endregion Async methods

        #region File Download streaming dll

        public async Task<byte[]> getFileByPath(string filePath)
        {
            // A missing path gives null instead of an exception. An existing file is read into
            // memory in full.
            if (File.Exists(filePath))
            {
                return File.ReadAllBytes(filePath);
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region Round up decimal Model

        /// <summary>
        /// Rounds a decimal value to two decimal places.
        /// </summary>

        protected decimal RoundUpDecimalValue(decimal value)
        {
            // Math.Round on a decimal rounds a midpoint to the even digit by default, so 2.345
            // becomes 2.34 and 2.355 becomes 2.36.
            return Math.Round(value, 2);
        }

        #endregion

        #region Find by condition

        public async Task<T> FindByCondition(Expression<Func<T, bool>> expression)
        {
            // Find runs synchronously, and Task.FromResult only wraps its result so that callers
            // can await it.
            return await Task.FromResult(_repository.Find(expression));
        }

        #endregion

    }

}
