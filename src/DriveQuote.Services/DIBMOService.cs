/*
 * Serves DIBMO price rows and the option lists built from them, and handles create, edit, paged
 * listing and a per-row editing lock. Most option lookups take a MainGroup3Id, read the active
 * DIBR row with that Id, join its DIBES and DIBESNo into a frame-size key, and match that key
 * against DIBMO.FrameSize. Every read filters out rows with IsDelete set. GetDataById sets
 * EditingBy to claim a row and CancelEditingById clears it, so a row stays claimed until its
 * holder cancels. The async methods wrap synchronous repository calls in Task.FromResult, except
 * where an Async repository call is awaited.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class DIBMOService : BaseService<DIBMO>, IDIBMOService
    {
        /// <summary>
        /// All three repositories come from the same unit of work passed to the constructor, so
        /// they share whatever context that unit of work holds.
        /// </summary>
        private readonly IRepository<DIBMO> _dIBMORepository;
        private readonly IRepository<DIBR> _dIBRRepository;
        private readonly IRepository<User> _userRepository;


        public DIBMOService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _dIBMORepository = unitOfWork.GetRepository<DIBMO>();
            _dIBRRepository = unitOfWork.GetRepository<DIBR>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// Returns every row not marked deleted, mapped to view models, in the order the repository
        /// yields them.
        /// </summary>
        public async Task<List<ViewDIBMOVM>> GetAllData()
        {
            var list = _dIBMORepository.FindAll(x => x.IsDelete == false).ToList();

            return await Task.FromResult(_mapper.Map<List<ViewDIBMOVM>>(list));
        }

        public async Task<List<BreakSizeVM>> GetBreakSize(int MainGroup3Id)
        {
            // The key is DIBES + DIBESNo of the active DIBR row, and it must equal DIBMO.FrameSize
            // exactly for any row to match; FirstOrDefault gives the type's default when no DIBR
            // row has this Id.
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            // AsEnumerable moves DistinctBy into memory, where it keeps only the first row seen
            // for each BrakeSize, so each size appears once in the result.
            IEnumerable<DIBMO> result = _dIBMORepository.FindAll(x => x.BrakeSize != null && x.FrameSize == dIBR && x.IsDelete == false).AsEnumerable().DistinctBy(x => x.BrakeSize);

            return await Task.FromResult(_mapper.Map<List<BreakSizeVM>>(result).ToList());
        }

        public async Task<List<HRHFPriceVM>> GetHRHFPriceByMainGroup3IdAndBreakSizeId(int MainGroup3Id, int BreakSizeId)
        {
            // Builds the same frame-size key as GetBreakSize, so a BreakSizeId taken from that
            // list belongs to the same frame.
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            // BreakSizeId is matched against the DIBMO row Id, so at most one row passes;
            // DistinctBy and FirstOrDefault then just return that row or null.
            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.Id == BreakSizeId && x.IsDelete == false).AsEnumerable().DistinctBy(x => x.BrakeSize).FirstOrDefault();

            List<HRHFPriceVM> result = new List<HRHFPriceVM>();

            // Both entries take their price from the same HRHF column. When no row matches, the
            // list comes back empty rather than null.
            if (dIBMO != null)
            {
                result.Add(new HRHFPriceVM
                {
                    HRHFValue = "/HR",
                    HRHFPrice = dIBMO.HRHF,
                });
                result.Add(new HRHFPriceVM
                {
                    HRHFValue = "/HF",
                    HRHFPrice = dIBMO.HRHF,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task<List<HRPositionVM>> GetHRPosition()
        {
            // A fixed list built in code with no database access; the Ids 1 to 4 exist only within
            // this list.
            return await Task.FromResult(new List<HRPositionVM>
            {
                new HRPositionVM{Id = 1, HRPositionValue = "33"},
                new HRPositionVM{Id = 2, HRPositionValue = "123"},
                new HRPositionVM{Id = 3, HRPositionValue = "213"},
                new HRPositionVM{Id = 4, HRPositionValue = "303"},
            });
        }

        public async Task<List<TFPriceVM>> GetTFPriceByMainGroup3Id(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            // No ordering is applied, so when several active rows share a frame size, whichever
            // the repository returns first supplies the price.
            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete == false).FirstOrDefault();

            List<TFPriceVM> result = new List<TFPriceVM>();

            // Both /TF and /TH carry the same TFPrice; no row gives an empty list.
            if (dIBMO != null)
            {
                result.Add(new TFPriceVM
                {
                    TFValue = "/TF",
                    TFPrice = dIBMO.TFPrice,
                });
                result.Add(new TFPriceVM
                {
                    TFValue = "/TH",
                    TFPrice = dIBMO.TFPrice,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task<List<VfanPriceVM>> GetVfanPriceByMainGroup3Id(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            // Same single-row lookup as the TF price, yielding one /V entry or an empty list.
            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete == false).FirstOrDefault();

            List<VfanPriceVM> result = new List<VfanPriceVM>();

            if (dIBMO != null)
            {
                result.Add(new VfanPriceVM
                {
                    VfanValue = "/V",
                    VFanPrice = dIBMO.VFan,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task<List<RSPriceVM>> GetRSPriceByMainGroup3Id(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            // Same single-row lookup, yielding one /RS entry or an empty list.
            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete == false).FirstOrDefault();

            List<RSPriceVM> result = new List<RSPriceVM>();

            if (dIBMO != null)
            {
                result.Add(new RSPriceVM
                {
                    RSValue = "/RS",
                    RSPrice = dIBMO.RSPrice,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task<List<SpecialLubricantPriceVM>> GetSpecialLubricantPriceByMainGroup3Id(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete == false).FirstOrDefault();

            List<SpecialLubricantPriceVM> result = new List<SpecialLubricantPriceVM>();

            // Unlike the other option lists, this one always returns three entries: with a
            // matching row they carry its FKM price, and without one the price is 0. In both cases
            // Mineral with NBR has CalculatePrice false, while Food Grade and Synthetic with FKM
            // have it true.
            if (dIBMO != null)
            {
                result.Add(new SpecialLubricantPriceVM
                {
                    SPLubricantValue = "Mineral",
                    MotorSideOilSealValue = "NBR",
                    FKMPrice = dIBMO.FKM,
                    CalculatePrice = false,
                });
                result.Add(new SpecialLubricantPriceVM
                {
                    SPLubricantValue = "Food Grade",
                    MotorSideOilSealValue = "FKM",
                    FKMPrice = dIBMO.FKM,
                    CalculatePrice = true,
                });
                result.Add(new SpecialLubricantPriceVM
                {
                    SPLubricantValue = "Synthetic",
                    MotorSideOilSealValue = "FKM",
                    FKMPrice = dIBMO.FKM,
                    CalculatePrice = true,
                });
            }
            else
            {
                result.Add(new SpecialLubricantPriceVM
                {
                    SPLubricantValue = "Mineral",
                    MotorSideOilSealValue = "NBR",
                    FKMPrice = 0,
                    CalculatePrice = false,
                });
                result.Add(new SpecialLubricantPriceVM
                {
                    SPLubricantValue = "Food Grade",
                    MotorSideOilSealValue = "FKM",
                    FKMPrice = 0,
                    CalculatePrice = true,
                });
                result.Add(new SpecialLubricantPriceVM
                {
                    SPLubricantValue = "Synthetic",
                    MotorSideOilSealValue = "FKM",
                    FKMPrice = 0,
                    CalculatePrice = true,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task<List<IPPriceVM>> GetIPPriceByMainGroup3Id(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete == false).FirstOrDefault();

            List<IPPriceVM> result = new List<IPPriceVM>();

            // Two entries share the IP column price; "55" has CalculatePrice false and "65" has it
            // true. No row gives an empty list.
            if (dIBMO != null)
            {
                result.Add(new IPPriceVM
                {
                    IPValue = "55",
                    IPPrice = dIBMO.IP,
                    CalculatePrice = false,
                });
                result.Add(new IPPriceVM
                {
                    IPValue = "65",
                    IPPrice = dIBMO.IP,
                    CalculatePrice = true,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task<List<TwoWPriceVM>> GetTwoWPriceByMainGroup3Id(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            // One /2W entry priced from TwoW, or an empty list when the frame key matches no row.
            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete == false).FirstOrDefault();

            List<TwoWPriceVM> result = new List<TwoWPriceVM>();

            if (dIBMO != null)
            {
                result.Add(new TwoWPriceVM
                {
                    TwoWValue = "/2W",
                    TwoWPrice = dIBMO.TwoW,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task<List<CPriceVM>> GetCPriceByMainGroup3Id(int MainGroup3Id)
        {
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete == false).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();

            // One /C entry priced from column C, or an empty list.
            var dIBMO = _dIBMORepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete == false).FirstOrDefault();

            List<CPriceVM> result = new List<CPriceVM>();

            if (dIBMO != null)
            {
                result.Add(new CPriceVM
                {
                    CValue = "/C",
                    CPrice = dIBMO.C,
                });
            }

            return await Task.FromResult(result);
        }

        public async Task Create(CreateDIBMOVM dIBMOVM, int? userid)
        {
            // Creation fields are stamped here from the caller's id and local DateTime.Now, then
            // the row is added and saved in one call.
            DIBMO dIBMO = _mapper.Map<DIBMO>(dIBMOVM);
            dIBMO.CreatedBy = userid;
            dIBMO.CreatedDate = DateTime.Now;

            await _dIBMORepository.AddAsync(dIBMO);
            await _dIBMORepository.SaveAsync();
        }

        public async Task Modify(EditDIBMOVM dIBMOVM, int? userid)
        {
            // The row is rebuilt from the view model, not loaded and patched, so every mapped
            // field is written as supplied.
            DIBMO dIBMO = _mapper.Map<DIBMO>(dIBMOVM);

            dIBMO.ModifiedBy = userid;

            // The stored row is read only to copy CreatedBy and CreatedDate onto the new object,
            // so the edit keeps the original creation fields. If no stored row is found, the edit
            // still runs with whatever creation values the mapping produced.
            DIBMO dIBMODB = await GetById(dIBMO.Id);

            if (dIBMODB is not null)
            {
                dIBMO.CreatedBy = dIBMODB.CreatedBy;
                dIBMO.CreatedDate = dIBMODB.CreatedDate;
            }
            await _dIBMORepository.EditAsync(dIBMO);
            await _dIBMORepository.SaveAsync();
        }

        public async Task<DIBMOByIdVM> GetDataById(int id, int? userid = null)
        {
            DIBMOByIdVM viewModel = new();
            // Loads the row synchronously; a userid turns this read into an attempt to claim the
            // editing lock.
            var result = _dIBMORepository.GetById(id);

            if (userid.HasValue && result is not null)
            {
                // The lock is taken only when nobody holds it, and it is saved at once; if another
                // user holds it, EditingBy is left as is. For example, user 7 opening a free row
                // sets EditingBy to 7, and user 9 opening it afterwards leaves it at 7.
                if (result.EditingBy is null)
                {
                    result.EditingBy = userid;
                    _dIBMORepository.Edit(result);
                    _dIBMORepository.Save();
                }
            }

            viewModel = _mapper.Map<DIBMOByIdVM>(result);

            // Looks up the current lock holder's name as FirstName, a space, then LastName. It is
            // null when EditingBy is null or no user has that Id.
            viewModel.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();

            return await Task.FromResult(viewModel);
        }

        public async Task CancelEditingById(int id, int userId)
        {
            var result = _dIBMORepository.GetById(id);

            // Only the user who holds the lock can release it; a call from anyone else changes
            // nothing and saves nothing.
            if (result.EditingBy == userId)
            {
                result.EditingBy = null;

                await _dIBMORepository.EditAsync(result);
                await _dIBMORepository.SaveAsync();
            }
        }
        public async Task<PaginationResult<ViewDIBMOVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            PaginationResult<ViewDIBMOVM> paginationResult = new();

            // AsEnumerable loads every active row into memory, so mapping, counting, sorting and
            // paging all run over the full set.
            var query = _dIBMORepository.FindAll(x => x.IsDelete == false).AsEnumerable();
            var data = _mapper.Map<List<ViewDIBMOVM>>(query);
            int totalItems = data.Count();

            // Pages are 1-based and sorted newest Id first; for example, pageNumber 3 with
            // pageSize 10 skips 20 items and takes the next 10.
            var result = data.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

            paginationResult = new()
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };

            return await Task.FromResult(paginationResult);
        }

        public async Task<PaginationResult<ViewDIBMOVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBMOByFilterVM dIBMOByFilterVM)
        {
            PaginationResult<ViewDIBMOVM> paginationResult = new();

            // The FrameSize filter is paired with the condition that the filter text is non-empty.
            // It matches any FrameSize containing the trimmed text, ignoring case, so "ab" matches
            // "XAB2".
            var query = _dIBMORepository.Query()
                .WhereIf(!string.IsNullOrEmpty(dIBMOByFilterVM.FrameSize), e => e.FrameSize.ToLower().Contains(dIBMOByFilterVM.FrameSize.Trim().ToLower()))
                .Where(x => x.IsDelete == false);

            // The count is taken after filtering and before Skip and Take, so TotalItems reports
            // every match across all pages, not just this page.
            int totalItems = query.Count();

            // Unlike GetAllDataByPagination, sorting and paging run on the query before ToList,
            // and only the returned page is mapped.
            var result = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

            paginationResult = new()
            {
                Items = _mapper.Map<List<ViewDIBMOVM>>(result),
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };

            return await Task.FromResult(paginationResult);
        }
    }
}
