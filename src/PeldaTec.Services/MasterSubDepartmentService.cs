#pragma warning disable CS1591

namespace PeldaTec.Services
{
    using System;
    using System.Collections.Generic;
    using Microsoft.EntityFrameworkCore;
    using System.Linq;
    using System.Threading.Tasks;

    public class MasterSubDepartmentService : global::Services.Common.BaseService<PeldaTec.Entities.Models.MasterSubDepartment>, Contracts.IMasterSubDepartmentService, Contract.Common.IBaseService<PeldaTec.Entities.Models.MasterSubDepartment>
    {
        private readonly Contract.Common.IRepository<PeldaTec.Entities.Models.MasterSubDepartment> _masterSubDepartmentRepository;
        private readonly Contract.Common.IRepository<global::Entities.Models.User> _userRepository;

        public MasterSubDepartmentService(Contract.Common.IUnitOfWork unitOfWork, AutoMapper.IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterSubDepartmentRepository = unitOfWork.GetRepository<PeldaTec.Entities.Models.MasterSubDepartment>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task Create(PeldaTec.Entities.ViewModel.CreateMasterSubDepartment createMasterSubDepartment, int? userid)
        {
            var data = _mapper.Map<PeldaTec.Entities.ViewModel.CreateMasterSubDepartment, PeldaTec.Entities.Models.MasterSubDepartment>(createMasterSubDepartment);
            data.CreatedBy = userid;
            data.CreatedDate = DateTime.Now;
            await _masterSubDepartmentRepository.AddAsync(data);
            await _masterSubDepartmentRepository.SaveAsync();
        }

        public async Task Modify(PeldaTec.Entities.ViewModel.EditMasterSubDepartment editMasterSubDepartment, int? userid)
        {
            var UpdateSubDepartment = _mapper.Map<PeldaTec.Entities.ViewModel.EditMasterSubDepartment, PeldaTec.Entities.Models.MasterSubDepartment>(editMasterSubDepartment);
            UpdateSubDepartment.ModifiedBy = userid;

            var updateView = await GetDataById(editMasterSubDepartment.Id);

            if (updateView != null)
            {
                UpdateSubDepartment.CreatedBy = updateView.CreatedBy;
                UpdateSubDepartment.CreatedDate = updateView.CreatedDate;
            }

            await _masterSubDepartmentRepository.EditAsync(UpdateSubDepartment);
            await _masterSubDepartmentRepository.SaveAsync();
        }

        public async Task<List<PeldaTec.Entities.ViewModel.ViewMasterSubDepartment>> GetAllData()
        {
            DriveQuote.Services.Common.DateFormatConverter DF = new DriveQuote.Services.Common.DateFormatConverter();

            var allData = _masterSubDepartmentRepository.Query().Include(m => m.MasterDepartment).Where(w => w.IsDelete == false)
                .Select(x => new PeldaTec.Entities.ViewModel.ViewMasterSubDepartment()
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

        public async Task<global::Entities.ViewModel.PaginationResult<PeldaTec.Entities.ViewModel.ViewMasterSubDepartment>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DriveQuote.Services.Common.DateFormatConverter DF = new DriveQuote.Services.Common.DateFormatConverter();

            var query = _masterSubDepartmentRepository.Query().Include(m => m.MasterDepartment).Where(w => w.IsDelete == false);

            var totalItemCount = query.Count();

            var items = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize)
                .Select(x => new PeldaTec.Entities.ViewModel.ViewMasterSubDepartment()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,

                    MasterDepartmentId = x.MasterDepartmentId,
                    Name = x.Name,
                    DepartmentName = x.MasterDepartment.Name,

                    CreatedDate = x.CreatedDate != null ? DF.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? DF.FormatDateTime(x.ModifiedDate.Value) : null,
                }).ToList();

            return await Task.FromResult(new global::Entities.ViewModel.PaginationResult<PeldaTec.Entities.ViewModel.ViewMasterSubDepartment>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            });
        }

        public async Task<PeldaTec.Entities.ViewModel.MasterSubDepartmentVM> GetDataById(int id, int? userid = null)
        {
            var SubDepartmentData = _masterSubDepartmentRepository.GetById(id);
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

            var data = await Task.FromResult(_masterSubDepartmentRepository.Query().Include(m => m.MasterDepartment).Where(w => w.Id == id).Select(x => new PeldaTec.Entities.ViewModel.MasterSubDepartmentVM()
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

        public List<DriveQuote.Entities.ViewModel.SelectionDataVM> GetDataByDepartmentIds(int[] departmentIds)
        {
            var lstResult = new List<DriveQuote.Entities.ViewModel.SelectionDataVM>();
            foreach (var departmentId in departmentIds)
            {
                var tmpList = _masterSubDepartmentRepository.FindAll(w => w.IsDelete == false && w.IsActive == true && w.MasterDepartmentId == departmentId)
                    .Select(x => new DriveQuote.Entities.ViewModel.SelectionDataVM()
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
            if (SubDepartmentData.EditingBy == userid)
            {
                SubDepartmentData.EditingBy = null;
                await _masterSubDepartmentRepository.EditAsync(SubDepartmentData);
                await _masterSubDepartmentRepository.SaveAsync();
            }
        }
    }
}
