/*
 * Keeps HSN code mapping records, each pairing a German code with an Indian code and a GST value,
 * and covers creating, editing, listing, paging and code lookup through unit-of-work repositories.
 * The list, page and lookup queries skip rows whose IsDelete flag is set, and each returns the
 * newest ids first. A simple edit lock lives in the EditingBy column: GetDataById claims a free
 * row for the given user, and CancelEditingById frees it only for that same user. Modify calls
 * GetDataById without a user id, so saving an edit neither takes nor changes a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using DriveQuote.Entities.Models;
using Entities;

namespace DriveQuote.Services
{
    public class MasterHSNCodesXMLService : BaseService<MasterHSNCodesXML>, IMasterHSNCodesXMLService
    {
        private readonly IRepository<MasterHSNCodesXML> _masterHSNCodesXMLRepository;
        /// <summary>
        /// Used only to turn the EditingBy id into a display name.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterHSNCodesXMLService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterHSNCodesXMLRepository = unitOfWork.GetRepository<MasterHSNCodesXML>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        public async Task Create(CreateMasterHSNCodesXMLVM createMasterHSNCodesXMLVM, int? userid)
        {
            var masterHSNCodesXML = _mapper.Map<MasterHSNCodesXML>(createMasterHSNCodesXMLVM);
            masterHSNCodesXML.CreatedBy = userid;
            // The creation time is the server's local time, not UTC.
            masterHSNCodesXML.CreatedDate = DateTime.Now;
            await _masterHSNCodesXMLRepository.AddAsync(masterHSNCodesXML);
            await _masterHSNCodesXMLRepository.SaveAsync();
        }
        public async Task Modify(EditMasterHSNCodesXMLVM editMasterHSNCodesXMLVM, int? userid)
        {
            var masterHSNCodesXML = _mapper.Map<MasterHSNCodesXML>(editMasterHSNCodesXMLVM);
            masterHSNCodesXML.ModifiedBy = userid;
            // The stored row is read again so the edit keeps its original CreatedBy and
            // CreatedDate instead of whatever the mapped view model holds. If no row has that id,
            // the mapped values stay as they are.
            var Data = await GetDataById(editMasterHSNCodesXMLVM.Id);

            if (Data != null)
            {
                masterHSNCodesXML.CreatedBy = Data.CreatedBy;
                masterHSNCodesXML.CreatedDate = Data.CreatedDate;
            }

            await _masterHSNCodesXMLRepository.EditAsync(masterHSNCodesXML);
            await _masterHSNCodesXMLRepository.SaveAsync();
        }
        public  async Task<List<ViewMasterHSNCodesXMLVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // The query is filtered, projected and ordered, then run synchronously. Each date is
            // formatted only when it has a value; a null date stays null.
            var data = _masterHSNCodesXMLRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterHSNCodesXMLVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                GermanCode = x.GermanCode,
                GST = x.GST,
                IndianCode = x.IndianCode,
                CreatedDate = (x.CreatedDate != default) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = (x.ModifiedDate != default) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,

            }).OrderByDescending(x => x.Id).ToList();
            return data;
           
        }
        public async Task<PaginationResult<ViewMasterHSNCodesXMLVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var data = _masterHSNCodesXMLRepository.Query().Where(w => w.IsDelete == false);
            // The count is taken before paging, so TotalItems covers every page and not just the
            // one returned.
            int count = data.Count();
            // With pageNumber 3 and pageSize 10, Skip(20) and Take(10) return rows 21 to 30 in
            // newest-first order. Page numbers start at 1.
            var records = data.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterHSNCodesXMLVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                GermanCode = x.GermanCode,
                GST = x.GST,
                IndianCode = x.IndianCode,
                CreatedDate = (x.CreatedDate != default) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = (x.ModifiedDate != default) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterHSNCodesXMLVM>()
            {
                Items = records,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = count,
            });
        }


        public async Task<MasterHSNCodesXMLVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterHSNCodesXMLRepository.GetById(id);
            // A lock is taken only when a user id is given, the row exists and no one holds it
            // yet. A row already held by another user keeps its holder.
            if (userid != null && result != null)
            {
                if(result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterHSNCodesXMLRepository.Edit(result);
                    _masterHSNCodesXMLRepository.Save();
                }
                
            }
            var data = new MasterHSNCodesXMLVM();
            data = _mapper.Map<MasterHSNCodesXMLVM>(result);
            // This check covers an id with no row, where mapping gives no object. If EditingBy is
            // null, no user matches and the name stays null.
            if (data != null)
                data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(data);

        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterHSNCodesXMLRepository.GetById(id);
            // Only the user holding the lock can release it. A missing row, or one held by someone
            // else, is left unchanged.
            if(result?.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterHSNCodesXMLRepository.EditAsync(result);
                await _masterHSNCodesXMLRepository.SaveAsync();
            }
        }
		public async Task<List<ViewMasterHSNCodesXMLVM>> GetHSNDetailByTypeAndCode(string type,string hsnCode)
		{
            var results = new List<ViewMasterHSNCodesXMLVM>();
           
                // The type must equal an HSNType name to pick the column. The code is trimmed and
                // compared without regard to case, and any other type gives an empty list. The
                // ordering runs in memory, after mapping.
                results = _mapper.Map<List<ViewMasterHSNCodesXMLVM>>(_masterHSNCodesXMLRepository.FindAll(x => !x.IsDelete && (type == HSNType.India.ToString() && x.IndianCode.Trim().ToLower() == hsnCode.Trim().ToLower() || (type == HSNType.German.ToString() && x.GermanCode.Trim().ToLower() == hsnCode.Trim().ToLower())))).OrderByDescending(x => x.Id).ToList();
          

            return await Task.FromResult(results);
        }
    }
}
