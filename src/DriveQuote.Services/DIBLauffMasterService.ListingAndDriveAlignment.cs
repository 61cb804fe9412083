/*
 * Reads DIBLauffMaster rows through the repository field, drops soft-deleted ones (IsDelete), maps
 * them with AutoMapper to view models, and returns them newest Id first, either as a full list or
 * as a page. The single-record read also records the requesting user as the editor when no editor
 * is set yet. The three drive alignment methods run several independent queries for one input,
 * each keyed on frame size plus columns specific to a Type code. They map each result to
 * DriveAlignmentModel, append it to one list, and sort it by Id. No method awaits anything, so
 * each one runs synchronously and returns a task that has already finished.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public partial class DIBLauffMasterService : BaseService<DIBLauffMaster>, IDIBLauffMasterService
    {
        /// <summary>
        /// Maps every non-deleted row first and sorts the mapped list in memory, so the sort works
        /// on view-model Ids rather than in the query.
        /// </summary>
        public async Task<List<ViewDIBLauffMasterVM>> GetAllDIBLauffMaster()
        {
            var dIBLauffMaster = _dIBLauffMasterRepository.FindAll(x => !x.IsDelete);
            var dIBLauffMasterVM = _mapper.Map<List<ViewDIBLauffMasterVM>>(dIBLauffMaster);
            return dIBLauffMasterVM.OrderByDescending(x => x.Id).ToList();
        }

        /// <summary>
        /// Pages in memory: the whole non-deleted set is loaded and mapped, TotalItems is the size
        /// of that set, and only then is one page cut out.
        /// </summary>
        public async Task<PaginationResult<ViewDIBLauffMasterVM>> GetDIBLauffMasterPagination(int pageNumber, int pageSize)
        {
            var dIBLauffMasterVM = new List<ViewDIBLauffMasterVM>();
            var dIBLauffMaster = _dIBLauffMasterRepository.FindAll(x => !x.IsDelete);
            var dIBLauffMasterPaging = _mapper.Map<List<ViewDIBLauffMasterVM>>(dIBLauffMaster);
            var TotalCount = dIBLauffMasterPaging.Count();
            // Skip is (pageNumber - 1) * pageSize, so pageNumber 3 with pageSize 10 skips 20 items
            // and returns items 21 to 30. With pageNumber 0 the count is negative, which
            // Enumerable.Skip treats as zero, so the first page comes back.
            dIBLauffMasterVM = dIBLauffMasterPaging.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PaginationResult<ViewDIBLauffMasterVM>
            {
                Items = dIBLauffMasterVM,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = TotalCount
            };
        }

        /// <summary>
        /// Unlike the plain pagination method, this one filters, counts and pages on the query
        /// itself and maps only the page that comes back.
        /// </summary>
        public async Task<PaginationResult<ViewDIBLauffMasterVM>> GetDIBLauffMasterByFilter(ViewDIBLauffMasterByFilterVM dIBLauffMasterByFilterVM, int pageNumber, int pageSize)
        {

            // The FrameSize filter is a case-insensitive substring match on the trimmed input, and
            // the empty-string check is passed to WhereIf as its condition. The filter object
            // itself must not be null, because its FrameSize is read here.
            var dIBLauffMaster = _dIBLauffMasterRepository.Query()
                .WhereIf(!String.IsNullOrEmpty(dIBLauffMasterByFilterVM.FrameSize), e => e.FrameSize.ToLower().Contains(dIBLauffMasterByFilterVM.FrameSize.Trim().ToLower()))
                .Where(w => w.IsDelete == false);

            // The count is taken before Skip/Take, so TotalItems is every matching row, not just
            // the size of the page.
            var totalCount = dIBLauffMaster.Count();

            var dIBLauffMasterVM = _mapper.Map<List<ViewDIBLauffMasterVM>>(dIBLauffMaster.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList());

            return new PaginationResult<ViewDIBLauffMasterVM>
            {
                Items = dIBLauffMasterVM,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            };
        }

        /// <summary>
        /// Acts as a soft edit claim. Example: with userid 7 and EditingBy null, EditingBy becomes
        /// 7 and is saved at once. A later call with userid 9 leaves it at 7, and that caller sees
        /// user 7's name. A null userid reads the record without claiming it.
        /// </summary>
        public async Task<DIBLauffMasterByIdVM> GetDIBLauffMasterById(int id, int? userid)
        {
            var result = _dIBLauffMasterRepository.GetById(id);
            if (userid != null && result != null)
            {
                // An existing editor is never overwritten, so the first user to open the record
                // keeps the claim.
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _dIBLauffMasterRepository.Edit(result);
                    _dIBLauffMasterRepository.Save();
                }
            }
            // AutoMapper maps a null source to null, so an unknown id yields null, and the name
            // lookup below is skipped.
            var dIBLauffMasterVM = _mapper.Map<DIBLauffMasterByIdVM>(result);
            if (dIBLauffMasterVM != null)
                dIBLauffMasterVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return dIBLauffMasterVM;
        }

        #region PartList Drive Alignment Code Suggestion
        //DriveAlignment()
        public async Task<List<DriveAlignmentModel>> GetAllDriveAlignment(DIBViewDetailsPartListVM dIBViewDetailsPartListVM)
        {
            // An empty or null flange becomes 0, so the flange-based queries then match only rows
            // whose Flange is 0. Any other text must parse as a decimal, or Convert.ToDecimal
            // throws before any query runs.
            decimal? dIBRFlange =(dIBViewDetailsPartListVM.DIBRFlange==null || dIBViewDetailsPartListVM.DIBRFlange=="") ?0:Convert.ToDecimal(dIBViewDetailsPartListVM.DIBRFlange);
            // A null frame size becomes "", so every query below matches only rows whose FrameSize
            // is exactly empty.
            string dIBRFramSize = (dIBViewDetailsPartListVM.DIBRFramSize == null) ? "" : dIBViewDetailsPartListVM.DIBRFramSize;
            // Kept as text here and converted with Convert.ToInt16 inside the BV query, so it must
            // hold a value that fits a 16-bit integer.
            string dIBMotorDataBrakeVoltage = dIBViewDetailsPartListVM.DIBMotorDataBrakeVoltage;

            //BR-37
          var  dIBLauffMaster1 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Rectifier136 == dIBViewDetailsPartListVM.Break_rectifier) && (x.Type == "BR"));
            // Each query stays deferred until it is mapped here, so each group runs as its own
            // database query. The list starts with the BR rows, and the later groups are appended
            // to it.
            var dIBLauffMasterVM = _mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster1);
            //FC-38
           var dIBLauffMaster2 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "FC")
                 && (x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[0]) && (x.HRPosition.ToString() == dIBViewDetailsPartListVM.HrPosition));
            // TbCableEntry is read as "terminalBox/cableEntry". With "A/B", FC rows need
            // TerminalBox "A", and TB rows also need CableEntry "B". A value without "/" has no
            // second segment, so the TB query cannot be built. HRPosition is compared as text
            // against HrPosition.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster2));
            //TB-42
            var dIBLauffMaster3 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                 && (x.Type == "TB") && (x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[0]) && (x.CableEntry == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[1]));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster3));
            //BFC-41
            var dIBLauffMaster4 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "BFC"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster4));
            //B-46
            var dIBLauffMaster5 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "B"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster5));
            //BM-49
         var   dIBLauffMaster6 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "BM")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA"));
            // BM rows need the exact flange from the input and "NA" in both TF and TW.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster6));
            //FR-48
         var   dIBLauffMaster7 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == dIBViewDetailsPartListVM.HRHF));
            // The Type code here comes from the input's HRHF, so the caller decides which row type
            // this group returns.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster7));
            //BV-50
         var   dIBLauffMaster8 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Voltage550 == Convert.ToInt16(dIBMotorDataBrakeVoltage)) && (x.Type == "BV"));
            // BV rows match when Voltage550 equals the brake voltage parsed from the input.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster8));

            // The final sort by Id runs across all groups, so rows from different groups are
            // interleaved rather than kept in query order.
            return dIBLauffMasterVM.OrderByDescending(x => x.Id).ToList();
        }
        //FlangedDriveAlignment()
        public async Task<List<DriveAlignmentModel>> GetFDriveAlignment(DIBViewDetailsPartListVM dIBViewDetailsPartListVM)
        {
            // Prepares flange, frame size and brake voltage exactly as GetAllDriveAlignment does,
            // with the same defaults and parse rules.
            decimal? dIBRFlange =(dIBViewDetailsPartListVM.DIBRFlange==null || dIBViewDetailsPartListVM.DIBRFlange=="") ?0:Convert.ToDecimal(dIBViewDetailsPartListVM.DIBRFlange);
            string dIBRFramSize = (dIBViewDetailsPartListVM.DIBRFramSize == null) ? "" : dIBViewDetailsPartListVM.DIBRFramSize;
            string dIBMotorDataBrakeVoltage = dIBViewDetailsPartListVM.DIBMotorDataBrakeVoltage;

            //BR-69
          var  dIBLauffMaster9 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Rectifier136 == dIBViewDetailsPartListVM.Break_rectifier) && (x.Type == "BR"));
            // This flanged variant has no FC group. It starts with BR rows matched on the brake
            // rectifier.
            var dIBLauffMasterVM = _mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster9);
            //BFC-73
          var  dIBLauffMaster10 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "BFC"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster10));
            //TB-75
         var   dIBLauffMaster11 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Type == "TB") && (x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[0]) && (x.CableEntry == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[1]));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster11));
            //BM-82
           var dIBLauffMaster12 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "BM")
                && (x.Flange == dIBRFlange) && (x.TF == "TF") && (x.IP == "NA"));
            // Unlike the BM group in GetAllDriveAlignment, this one needs TF equal to "TF" and IP
            // equal to "NA", and does not check TW.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster12));
            //B-80
          var  dIBLauffMaster13 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "B"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster13));
            //BMFR
           var dIBLauffMaster14 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "BMFR")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA"));
            // BMFR and FR rows both need the input flange and "NA" in TF and TW.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster14));
            //FR
           var dIBLauffMaster15 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "FR")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster15));
            //FR-81
         var   dIBLauffMaster16 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == dIBViewDetailsPartListVM.HRHF));
            // As in GetAllDriveAlignment, the Type is taken from the input's HRHF rather than
            // fixed.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster16));
            //BV-83
         var   dIBLauffMaster17 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Voltage550 == Convert.ToInt16(dIBMotorDataBrakeVoltage)) && (x.Type == "BV"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster17));

            // Sorted by Id across all groups, like the other alignment methods.
            return dIBLauffMasterVM.OrderByDescending(x => x.Id).ToList();
        }
        //NFDriveAlignment()
        public async Task<List<DriveAlignmentModel>> GetNFDriveAlignment(DIBViewDetailsPartListVM dIBViewDetailsPartListVM)
        {
            // Same input preparation as the other two alignment methods, so an empty flange again
            // means 0 and a null frame size means "".
            decimal? dIBRFlange =(dIBViewDetailsPartListVM.DIBRFlange==null || dIBViewDetailsPartListVM.DIBRFlange=="") ?0:Convert.ToDecimal(dIBViewDetailsPartListVM.DIBRFlange);
            string dIBRFramSize = (dIBViewDetailsPartListVM.DIBRFramSize == null) ? "" : dIBViewDetailsPartListVM.DIBRFramSize;
            string dIBMotorDataBrakeVoltage = dIBViewDetailsPartListVM.DIBMotorDataBrakeVoltage;

            //BR-91
          var  dIBLauffMaster17 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Rectifier136 == dIBViewDetailsPartListVM.Break_rectifier) && (x.Type == "BR"));
           // BR, FC, TB and B follow the same rules as in GetAllDriveAlignment. After them come
           // the NBM, NBMFR, FR and NFC groups.
           var dIBLauffMasterVM = _mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster17);
            //FC-92
          var  dIBLauffMaster18 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "FC")
                 && (x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[0]) && (x.HRPosition.ToString() == dIBViewDetailsPartListVM.HrPosition));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster18));
            //TB-97
           var dIBLauffMaster19 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Type == "TB") && (x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[0]) && (x.CableEntry == dIBViewDetailsPartListVM.TbCableEntry.Split("/")[1]));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster19));
            //B-102
          var  dIBLauffMaster20 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "B"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster20));
            //NBM-103
          var  dIBLauffMaster21 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "NBM")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA") && (x.IP == "NA"));
            // NBM and NBMFR rows here need the input flange and "NA" in TF, TW and IP.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster21));
            //NBMFR-104
         var   dIBLauffMaster22 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "NBMFR")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA") && (x.IP == "NA"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster22));
            //FR-105
          var  dIBLauffMaster23 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "FR")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster23));
            //NBM-106
         var   dIBLauffMaster24 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "NBM")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA") && (x.IP == "NA"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster24));
            //NBM & NFC-107
          var  dIBLauffMaster25 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Type == "NBM" || x.Type == "NFC") && (x.Flange == dIBRFlange) && (x.TF == "TF") && (x.TW == "NA") && (x.IP == "NA"));
            // This single query takes both NBM and NFC rows, needing TF "TF" with TW and IP "NA"
            // and the input flange.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster25));
            //NBM-108
            var dIBLauffMaster26= _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "NBM")
                && (x.Flange == dIBRFlange) && (x.TF == "TF") && (x.TW == "NA") && (x.IP == "NA"));
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster26));
            //NFC-109
          var  dIBLauffMaster27 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "NFC"));
            // Checks only frame size and the NFC type, so it returns every NFC row for the frame
            // size, whatever its flange or TF.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster27));
            //NBM-91
          var  dIBLauffMaster28 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize)
                && (x.Type == "NBM") && (x.TF == "NA") && (x.TW == "NA") && (x.IP == "NA"));
            // Has no flange condition, so NBM rows with "NA" in TF, TW and IP match for any
            // flange.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster28));
            //NBM-93
         var   dIBLauffMaster29 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "NBM")
                && (x.Flange == dIBRFlange) && (x.TF == "NA") && (x.TW == "NA") && (x.IP == "NA"));
            // Uses the same conditions as the NBM query at the start of this group, and each
            // matching row is appended once per query that selects it.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster29));
            //NFC-94
         var   dIBLauffMaster30 = _dIBLauffMasterRepository.Query().Where(x => !x.IsDelete && (x.FrameSize == dIBRFramSize) && (x.Type == "NFC"));
            // Uses the same conditions as the earlier NFC-only query.
            dIBLauffMasterVM.AddRange(_mapper.Map<List<DriveAlignmentModel>>(dIBLauffMaster30));

            // Nothing removes rows that several queries matched before this final Id-descending
            // sort.
            return dIBLauffMasterVM.OrderByDescending(x => x.Id).ToList();
        }
        #endregion
    }

}
