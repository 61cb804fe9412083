/*
 * Manages sub-department records through repositories obtained from the unit of work. It creates
 * and updates records with audit fields, lists non-deleted ones whole or paged with their
 * department name and formatted dates, builds selection lists by department, and takes or releases
 * a per-record edit claim held in EditingBy. GetDataById is both a read and, when given a user id,
 * the point where that claim is taken; CancelEditingById releases it. Each write is saved right
 * after the change.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.Services
{
    public class MasterSubDepartmentService : BaseService<MasterSubDepartment>, IMasterSubDepartmentService, IBaseService<MasterSubDepartment>
    {
        /// <summary>
        /// Both repositories come from the unit of work passed to the base class; the user
        /// repository is only queried, to resolve the claimant's name.
        /// </summary>
        private readonly IRepository<MasterSubDepartment> _masterSubDepartmentRepository;
        private readonly IRepository<User> _userRepository;

        public MasterSubDepartmentService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterSubDepartmentRepository = unitOfWork.GetRepository<MasterSubDepartment>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterSubDepartment createMasterSubDepartment, int? userid)
        {
            // Creation audit fields are set after mapping, so they replace whatever the mapper
            // copied from the request.
            var data = _mapper.Map<CreateMasterSubDepartment, MasterSubDepartment>(createMasterSubDepartment);
            data.CreatedBy = userid;
            data.CreatedDate = DateTime.Now;
            await _masterSubDepartmentRepository.AddAsync(data);
            await _masterSubDepartmentRepository.SaveAsync();
        }

        public async Task Modify(EditMasterSubDepartment editMasterSubDepartment, int? userid)
        {
            // The update entity is built from the request alone, so the creation audit values are
            // copied in below from the stored row.
            var UpdateSubDepartment = _mapper.Map<EditMasterSubDepartment, MasterSubDepartment>(editMasterSubDepartment);
            UpdateSubDepartment.ModifiedBy = userid;

            // No user id is passed, so this lookup never sets an edit claim.
            var updateView = await GetDataById(editMasterSubDepartment.Id);

            // If no row has this id, the entity goes to EditAsync with its creation fields left as
            // the mapper produced them.
            if (updateView != null)
            {
                UpdateSubDepartment.CreatedBy = updateView.CreatedBy;
                UpdateSubDepartment.CreatedDate = updateView.CreatedDate;
            }

            await _masterSubDepartmentRepository.EditAsync(UpdateSubDepartment);
            await _masterSubDepartmentRepository.SaveAsync();
        }

        public async Task<List<ViewMasterSubDepartment>> GetAllData()
        {
            DateFormatConverter DF = new DateFormatConverter();

            // Only rows whose IsDelete is false are listed, highest id first; null created or
            // modified dates stay null instead of being formatted.
            var allData = _masterSubDepartmentRepository.Query().Include(m => m.MasterDepartment).Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterSubDepartment()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    MasterDepartmentId = x.MasterDepartmentId,
                    Name = x.Name,
                    DepartmentName = x.MasterDepartment.Name,

                    CreatedDate = x.CreatedDate != null ? DF.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? DF.FormatDateTime(x.ModifiedDate.Value) : null,
                }).OrderByDescending(x => x.Id).ToList();

            return allData;
        }

        public async Task<PaginationResult<ViewMasterSubDepartment>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter DF = new DateFormatConverter();

            var query = _masterSubDepartmentRepository.Query().Include(m => m.MasterDepartment).Where(w => w.IsDelete == false);

            // Counted on the filtered query before paging, so TotalItems covers every non-deleted
            // row, not just this page.
            var totalItemCount = query.Count();

            // Pages are one-based: pageNumber 3 with pageSize 10 skips 20 rows and takes rows 21
            // to 30 in descending id order.
            var items = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize)
                .Select(x => new ViewMasterSubDepartment()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,

                    MasterDepartmentId = x.MasterDepartmentId,
                    Name = x.Name,
                    DepartmentName = x.MasterDepartment.Name,

                    CreatedDate = x.CreatedDate != null ? DF.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? DF.FormatDateTime(x.ModifiedDate.Value) : null,
                }).ToList();

            // The queries above have already run synchronously; the result is only wrapped in a
            // completed task.
            return await Task.FromResult(new PaginationResult<ViewMasterSubDepartment>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            });
        }

        public async Task<MasterSubDepartmentVM> GetDataById(int id, int? userid = null)
        {
            // The entity is loaded first so the edit claim can be checked and set before the view
            // model is built.
            var SubDepartmentData = _masterSubDepartmentRepository.GetById(id);
            // With a user id, the first caller claims an unclaimed record by writing EditingBy; a
            // record already claimed by anyone keeps its existing claimant.
            if (userid != null)
            {
                if (SubDepartmentData != null)
                {
                    if (SubDepartmentData.EditingBy == null)
                    {
                        SubDepartmentData.EditingBy = userid;
                        _masterSubDepartmentRepository.Edit(SubDepartmentData);
                        _masterSubDepartmentRepository.Save();
                    }
                }
            }

            // FirstOrDefault makes the result null when no row has this id.
            var data = await Task.FromResult(_masterSubDepartmentRepository.Query().Include(m => m.MasterDepartment).Where(w => w.Id == id).Select(x => new MasterSubDepartmentVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                IsDelete = x.IsDelete,

                EditingBy = x.EditingBy,

                EditingByName = _userRepository.Query().Where(w => w.Id == SubDepartmentData.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),


                MasterDepartmentId = x.MasterDepartmentId,
                Name = x.Name,
                DepartmentName = x.MasterDepartment.Name,


                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate
            }).FirstOrDefault());

            return data;
        }

        public List<SelectionDataVM> GetDataByDepartmentIds(int[] departmentIds)
        {
            var lstResult = new List<SelectionDataVM>();
            // One query runs per department id and results are appended in input order, so a
            // repeated id repeats its sub-departments and an empty array yields an empty list.
            foreach (var departmentId in departmentIds)
            {
                // Only active, non-deleted sub-departments are offered, with Name as the display
                // value.
                var tmpList = _masterSubDepartmentRepository.FindAll(w => w.IsDelete == false && w.IsActive == true && w.MasterDepartmentId == departmentId)
                    .Select(x => new SelectionDataVM()
                    {
                        Id = x.Id,
                        Value = x.Name,
                    }).ToList();

                lstResult.AddRange(tmpList);
            }


            return lstResult;
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var SubDepartmentData = _masterSubDepartmentRepository.GetById(id);
            // Only the user holding the claim releases it; for any other user, or an unclaimed
            // record, nothing is changed or saved.
            if (SubDepartmentData.EditingBy == userid)
            {
                SubDepartmentData.EditingBy = null;
                await _masterSubDepartmentRepository.EditAsync(SubDepartmentData);
                await _masterSubDepartmentRepository.SaveAsync();
            }
        }
    }
}
