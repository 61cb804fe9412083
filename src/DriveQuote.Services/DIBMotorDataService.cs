/*
 * Serves motor data records and the cascading selection lists built on them, using repositories
 * taken from one unit of work. A DIBOR row chosen by id, plus a text value, picks DIBR rows, whose
 * motor type (DIBES followed by DIBESNo) then keys the brake voltage, rectifier and torque lists
 * drawn from DIBMotorData rows. Create and Modify save a motor record and then copy its speed and
 * power onto every DIBR row with the same motor type. GetDataById claims a record for editing
 * through EditingBy, and CancelEditingById releases it. Most queries skip rows with IsDelete set.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using MimeKit;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class DIBMotorDataService : BaseService<DIBMotorData>, IDIBMotorDataService
    {
        private readonly IRepository<DIBMotorData> _dIBMotorDataRepository;
        private readonly IRepository<DIBOR> _dIBORRepository;
        private readonly IRepository<DIBR> _dIBRRepository;
        private readonly IRepository<User> _userRepository;
        public DIBMotorDataService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _dIBMotorDataRepository = unitOfWork.GetRepository<DIBMotorData>();
            _dIBORRepository = unitOfWork.GetRepository<DIBOR>();
            _dIBRRepository = unitOfWork.GetRepository<DIBR>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        public async Task<List<DIBMotorDataVM>> GetAllData()
        {
            var result = new List<DIBMotorDataVM>();
            // Every non-deleted row is loaded and mapped; nothing is paged or ordered here.
            result = _mapper.Map<List<DIBMotorDataVM>>(_dIBMotorDataRepository.FindAll(x => !x.IsDelete));
            // The work above is synchronous; Task.FromResult only wraps the finished list so the
            // method fits the async interface.
            return await Task.FromResult(result.ToList());
        }

        public async Task<List<MainGroup3VM>> GetMainGroup3(int MainGroup1Id,string MainGroup2)
        {
            // MainGroup1Id is a DIBOR Id; only its GBRR text is used below.
            var dIBOR = _dIBORRepository.FindAll(x => x.Id == MainGroup1Id && !x.IsDelete).FirstOrDefault();

            // A DIBR row matches when Description and DescValue joined equal GBRR, a space and
            // MainGroup2; with GBRR "A" and MainGroup2 "B", a row with Description "A " and
            // DescValue "B" matches. AsEnumerable moves DistinctBy into memory, and the first row
            // per motor type supplies MotorId, which later methods take as MainGroup3Id.
            return await Task.FromResult(_dIBRRepository.FindAll(x => x.Description + x.DescValue == dIBOR.GBRR + " " + MainGroup2 && !x.IsDelete).AsEnumerable().DistinctBy(s => string.Concat(s.DIBES, s.DIBESNo)).Select(a => new MainGroup3VM()
            {
                MotorId = a.Id,
                MotorType = string.Concat(a.DIBES, a.DIBESNo)
            }).ToList());
        }
        /// <summary>
        /// A fixed list, not read from the database; the Ids 1 to 5 exist only here.
        /// </summary>
        public async Task<List<TBCableEntryVM>> GetTBCableEntry()
        {
            return await Task.FromResult(new List<TBCableEntryVM>()
            {
                new TBCableEntryVM(){Id=1,TBCableEntryValue="0/Normal"},
                new TBCableEntryVM(){Id=2,TBCableEntryValue="90/Normal"},
                new TBCableEntryVM(){Id=3,TBCableEntryValue="180/Normal"},
                new TBCableEntryVM(){Id=4,TBCableEntryValue="270/Normal"},
                 new TBCableEntryVM(){Id=5,TBCableEntryValue="0/Position 2"}
            });
        }

        public async Task<List<BrakeVoltageVM>> GetBrakeVoltage()
        {
            // A fixed list in which only the 24 DC entry carries rectifier text.
            return await Task.FromResult(new List<BrakeVoltageVM>()
            {
                new BrakeVoltageVM(){Id=1,BrakeVoltageValue="415V AC",BreakRectifier=""},
                new BrakeVoltageVM(){Id=2,BrakeVoltageValue="230 AC",BreakRectifier=""},
                 new BrakeVoltageVM(){Id=3,BrakeVoltageValue="24 DC",BreakRectifier="Brake control BSG 24 V"}
            });
        }

        public async Task<List<BrakeVoltageVM>> GetBrakeVoltageByMainGroup3Id(int MainGroup3Id)
        {
            // MainGroup3Id is the DIBR Id handed out as MotorId by GetMainGroup3.
            var dIBR=  _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && !x.IsDelete).FirstOrDefault();
            // The motor type is rebuilt as DIBES plus DIBESNo to match DIBMotorData.MotorType. One
            // entry is kept per distinct BrakeVoltage, and its Id is the motor data row Id of the
            // first such row, not a voltage code.
            return await Task.FromResult(_dIBMotorDataRepository.FindAll(x => x.MotorType == dIBR.DIBES+dIBR.DIBESNo && !x.IsDelete).AsEnumerable().DistinctBy(x=>x.BrakeVoltage).Select(a => new BrakeVoltageVM()
            {
                Id = a.Id,
                BrakeVoltageValue = a.BrakeVoltage
            }).ToList());
        }

        public async Task<List<BrakeRectifierVM>> GetBrakeRectifier(int MainGroup3Id,int BrakeVoltageId)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && !x.IsDelete).FirstOrDefault();
            // BrakeVoltageId is compared with the motor data row Id, so it takes the Id returned
            // by GetBrakeVoltageByMainGroup3Id, and only the row with that Id can appear.
            return await Task.FromResult(_dIBMotorDataRepository.FindAll(x => x.MotorType == dIBR.DIBES+dIBR.DIBESNo && x.Id==BrakeVoltageId && !x.IsDelete).AsEnumerable().DistinctBy(x => x.BrakeRectifier).Select(a => new BrakeRectifierVM()
            {
                Id = a.Id,
                BrakeRectifierValue = a.BrakeRectifier
            }).ToList());
        }

        public async Task<List<BrakeTorqueVM>> GetBrakeTorque(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && !x.IsDelete).FirstOrDefault();
            // Same lookup as the brake voltage list, but deduplicated on BrakeTorque.
            return await Task.FromResult(_dIBMotorDataRepository.FindAll(x => x.MotorType == dIBR.DIBES + dIBR.DIBESNo && !x.IsDelete).AsEnumerable().DistinctBy(x => x.BrakeTorque).Select(a => new BrakeTorqueVM()
            {
                Id = a.Id,
                BrakeTorqueValue = a.BrakeTorque
            }).ToList());
        }
        public async Task Create(CreateDIBMotorDataVM dIBMotorDataVM,int? userid)
        {
            var dIBMotorData = _mapper.Map<DIBMotorData>(dIBMotorDataVM);
            dIBMotorData.CreatedBy = userid;
            dIBMotorData.CreatedDate = DateTime.Now;
            await _dIBMotorDataRepository.AddAsync(dIBMotorData);
            // The motor record is saved before the DIBR rows are touched, so it stays stored even
            // if that second step fails.
            await _dIBMotorDataRepository.SaveAsync();

            //Update MotorSpeed and MotorPower in DIBR table
            if (dIBMotorData.MotorType != null)
            {
                await UpdateDIBR(dIBMotorDataVM.MotorType,dIBMotorDataVM.MotorSpeed,dIBMotorDataVM.MotorPower);
            }
        }

        public async Task UpdateDIBR(string MotorType, decimal? MotorSpeed, decimal? MotorPower)
        {
            // Matching joins DIBES and DIBESNo, the same motor type key the lookup methods build.
            var dIBR = _dIBRRepository.FindAll(x => x.DIBES + x.DIBESNo == MotorType && !x.IsDelete).ToList();
            if(dIBR != null)
            {
                foreach (var rec in dIBR)
                {
                    // Every matching row is overwritten, including with null when speed or power
                    // is not given.
                    rec.DIBSPRM = MotorSpeed;
                    rec.PM = MotorPower;
                }
            }
            // With no matching rows an empty range is edited and the save still runs.
            _dIBRRepository.EditRange(dIBR);
            await _dIBRRepository.SaveAsync();
        }

        public async Task Modify(EditDIBMotorDataVM dIBMotorDataVM, int? userid)
        {
            // The entity is built from the view model alone, so the stored creation fields would
            // be lost without the copy below.
            var dIBMotorData = _mapper.Map<DIBMotorData>(dIBMotorDataVM);
            dIBMotorData.ModifiedBy = userid;

            // The existing record is read only to carry over CreatedBy and CreatedDate; if it is
            // missing, those stay at their mapped values.
            var oldDIBMotorData = await GetById(dIBMotorDataVM.Id);
            if (oldDIBMotorData != null)
            {
                dIBMotorData.CreatedBy = oldDIBMotorData.CreatedBy;
                dIBMotorData.CreatedDate = oldDIBMotorData.CreatedDate;
            }

            // The whole mapped entity replaces the stored row, then the DIBR speed and power are
            // refreshed as in Create.
            await _dIBMotorDataRepository.EditAsync(dIBMotorData);
            await _dIBMotorDataRepository.SaveAsync();

            if (dIBMotorDataVM.MotorType != null)
            {
                await UpdateDIBR(dIBMotorDataVM.MotorType, dIBMotorDataVM.MotorSpeed, dIBMotorDataVM.MotorPower);
            }
        }

        public async Task<ViewDIBMotorDataByIdVM> GetDataById(int id,int? userid=null)
        {
            var result = new DIBMotorData();
            var dIBMotorDataVM = new ViewDIBMotorDataByIdVM();
            result = _dIBMotorDataRepository.GetById(id);

            // A record is claimed only when a user is given and nobody holds it yet; if another
            // user holds it, the claim is left as it is.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _dIBMotorDataRepository.Edit(result);
                    // The claim is saved at once, so other readers see it before this method
                    // returns.
                    _dIBMotorDataRepository.Save();
                }
            }

            dIBMotorDataVM = _mapper.Map<ViewDIBMotorDataByIdVM>(result);
            // The holder's name is built as first name, a space and last name, and is null when no
            // user holds the record.
            dIBMotorDataVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();

            return dIBMotorDataVM;
        }

        public async Task CancelEditingById(int id, int userId)
        {
            var result = _dIBMotorDataRepository.GetById(id);
            // Only the user who holds the claim can release it; for anyone else the call does
            // nothing.
            if (result.EditingBy == userId)
            {
                result.EditingBy = null;
                await _dIBMotorDataRepository.EditAsync(result);
                await _dIBMotorDataRepository.SaveAsync();
            }
        }
        public async Task<PaginationResult<DIBMotorDataVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var result = new List<DIBMotorDataVM>();
            // All rows are loaded and mapped before paging, so the total counts every non-deleted
            // row.
            result = _mapper.Map<List<DIBMotorDataVM>>(_dIBMotorDataRepository.FindAll(x => !x.IsDelete));
            var total = result.Count();
            // Paging is 1-based and newest Id first: page 2 of size 10 skips 10 rows and takes the
            // next 10.
            result = result.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PaginationResult<DIBMotorDataVM>()
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            };
        }

        public async Task<PaginationResult<DIBMotorDataVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBMotorDataByFilterVM dIBMotorDataByFilterVM)
        {
            var query = _dIBMotorDataRepository.Query()
                .WhereIf(!string.IsNullOrEmpty(dIBMotorDataByFilterVM.MotorType), e => e.MotorType.ToLower().Contains(dIBMotorDataByFilterVM.MotorType.Trim().ToLower()));

            var dibmotor = query.Where(w => w.IsDelete==false);
            // The count runs over the filtered query before paging, so TotalItems covers every
            // page.
            var total = dibmotor.Count();

            // Ordering, skip and take stay on the query, so only one page of rows is loaded before
            // mapping.
            var result = dibmotor.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize);

            var response = _mapper.Map<List<DIBMotorData>, List<DIBMotorDataVM>>(result.ToList());

            return new PaginationResult<DIBMotorDataVM>()
            {
                Items = response,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            };
        }
    }
}
