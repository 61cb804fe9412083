/*
 * Reads and writes DIBLauffMaster rows through repositories taken from one unit of work, and
 * checks them against DIBR, DIBOR, DIBMotorData, DIBPartMaster and User rows. Create and Modify
 * map view models to entities, fill audit fields and save. GetDataById also sets an editing marker
 * that CancelEditingById clears, but only for the same user. GetAllData and the two pagination
 * methods keep rows whose Type and Flange pass a flange list built from DIBR rows, then return
 * active DIBPartMaster entries with matching part numbers. GetFramSize and GetPartList narrow rows
 * through a chain of request fields, where some later fields replace earlier results instead of
 * narrowing them.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Threading.Tasks;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using static Services.Common.ExplicitMapping;
using System;
using System.Linq;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using System.Net.Http;
using Entities.Models;

namespace DriveQuote.Services
{
    public partial class DIBLauffMasterService : global::Services.Common.BaseService<DIBLauffMaster>, IDIBLauffMasterService
    {
        /// <summary>
        /// Each repository field is set once in the constructor from the injected unit of work and
        /// is never reassigned afterwards.
        /// </summary>
        private readonly IRepository<DIBR> _dIBRRepository;
        private readonly IRepository<DIBOR> _dIBORRepository;
        private readonly IRepository<DIBMO> _dIBMORepository;
        private readonly IRepository<DIBMotorData> _dIBMotorDataRepository;
        private readonly IRepository<DIBLauffMaster> _dIBLauffMasterRepository;
        private readonly IRepository<DIBPartMaster> _dIBPartMasterRepository;
        private readonly IRepository<User> _userRepository;
        /// <summary>
        /// Read only by GetAllDataByPagination, which takes the logged-in user from
        /// HttpContext.Items under the key "LoginUser".
        /// </summary>
        private readonly IHttpContextAccessor httpContextAccessor;


        /// <summary>
        /// The unit of work and mapper go to BaseService. The accessor is kept so a paging call can
        /// find out who is asking.
        /// </summary>
        public DIBLauffMasterService(IUnitOfWork unitOfWork, IMapper mapper, IHttpContextAccessor httpContextAccessor)
            : base(unitOfWork, mapper)
        {
            _dIBRRepository = unitOfWork.GetRepository<DIBR>();
            _dIBORRepository = unitOfWork.GetRepository<DIBOR>();
            _dIBMORepository = unitOfWork.GetRepository<DIBMO>();
            _dIBMotorDataRepository = unitOfWork.GetRepository<DIBMotorData>();
            _dIBLauffMasterRepository = unitOfWork.GetRepository<DIBLauffMaster>();
            _dIBPartMasterRepository = unitOfWork.GetRepository<DIBPartMaster>();
            _userRepository = unitOfWork.GetRepository<User>();
            this.httpContextAccessor = httpContextAccessor;
        }

        /// <summary>
        /// CreatedBy may be null when no user id is passed. CreatedDate uses local time, while
        /// GetDataById stamps EditedDT in UTC.
        /// </summary>
        public async Task Create(CreateDIBLauffMasterVM dIBLauffMasterVM, int? userid)
        {
            var data = _mapper.Map<CreateDIBLauffMasterVM, DIBLauffMaster>(dIBLauffMasterVM);
            data.CreatedBy = userid;
            data.CreatedDate = DateTime.Now;
            await _dIBLauffMasterRepository.AddAsync(data);
            await _dIBLauffMasterRepository.SaveAsync();
        }

        /// <summary>
        /// Loads every lauff row and keeps those that pass the flange rule below. Returns one entry
        /// for each active part master whose PartNumber appears among the kept rows, not one entry
        /// per lauff row.
        /// </summary>
        public async Task<List<ViewDIBLauffMasterVM>> GetAllData()
        {
            var query = (await _dIBLauffMasterRepository.GetAllDataAsync());

            // Two queries on DIBR rows split by BreakAccessory. Only SR rows that have a BM
            // partner with the same key are used.
            var BreakAtFlangeSR = await _dIBRRepository.GetByConditionAsync(x => x.BreakAccessory == "SR");
            var MotorFlange = await _dIBRRepository.GetByConditionAsync(x => x.BreakAccessory == "BM");
            // The join key joins DIBES and DIBESNo as text. For example, DIBES "A" with DIBESNo
            // "12" gives "A12". Each SR row appears once for every BM row that shares its key, so
            // the list can hold repeats.
            var DIBESdata = (from r in BreakAtFlangeSR
                             join s in MotorFlange on r.DIBES + r.DIBESNo equals s.DIBES + s.DIBESNo
                             select r).ToList();

            // The same joined SR rows again, limited to those that have a LIAFlange value.
            var LIAdata = (from r in DIBESdata
                           where r.LIAFlange != null
                           select r).ToList();

            // liaFlanges is SRflangedata minus its null entries. So an SR or BM lauff row passes
            // exactly when its Flange, converted to int, equals the LIAFlange of some joined SR
            // row.
            var SRflangedata = DIBESdata.Select(x => x.LIAFlange).ToList();
            var liaFlanges = LIAdata.Select(x => x.LIAFlange).ToList();
            // Rows of any Type other than SR and BM always pass. For example, a Type "SR" row with
            // Flange 200 passes only if some joined SR row has LIAFlange 200.
            var list = query.Where(x => x.Type != "SR" && x.Type != "BM"
                                        || x.Type == "SR" && SRflangedata.Contains(Convert.ToInt32(x.Flange))
                                        || x.Type == "BM" && SRflangedata.Contains(Convert.ToInt32(x.Flange))
                                        || x.Type == "SR" && liaFlanges.Contains(Convert.ToInt32(x.Flange))
                                        || x.Type == "BM" && liaFlanges.Contains(Convert.ToInt32(x.Flange))
                                        )
                                        .ToList();

            // Part numbers can repeat here when several lauff rows share one PartNO. The Contains
            // check below makes the repeats harmless.
            var result = list.Select(x => x.PartNO).ToList();
            var partlist = await _dIBPartMasterRepository.GetAllDataAsync();
            if (result != null)
            {
                // Keeps only active part masters whose PartNumber is in the list. If no lauff row
                // passed, the result is empty.
                partlist = partlist.Where(x => x.IsActive == true && result.Contains(x.PartNumber)).ToList();
            }
            else
            {
                partlist = (await _dIBPartMasterRepository.GetByConditionAsync(x => x.IsActive == true)).ToList();
            }

            // Name is filled with the part number as well, so both fields show the same text.
            var data = new List<ViewDIBLauffMasterVM>();
            foreach (var item in partlist)
            {
                data.Add(new ViewDIBLauffMasterVM { Id = item.Id, PartNo = item.PartNumber, Name = item.PartNumber });
            }

            // The order is by DIBPartMaster Id, not by any lauff row Id.
            return data.OrderBy(x => x.Id).ToList();
        }

        /// <summary>
        /// The same id is used both for the lauff row (through the base GetById) and for the part
        /// master lookup. The returned LauffMaster_None, however, is found by the lauff row's
        /// PartNo. With a user id, this call also claims the row for editing when no one holds it.
        /// </summary>
        public async Task<DIBLauffMasterByIdVM> GetDataById(int id , int? userid = null)
        {
            var data = await GetById(id);
            var partMaster = _dIBPartMasterRepository.GetById(id);

            var lauffMaster = _mapper.Map<DIBLauffMaster, ViewDIBLauffDataVm>(data);
            var result = new DIBLauffMasterByIdVM();
            if (partMaster != null)
            {
                result.DIBPartMaster_None = new ViewDIBLauffDataVm
                {
                    Id = partMaster.Id,
                    PartNo = partMaster.PartNumber,
                    Name = partMaster.PartNumber,
                };
            }
            else
            {
                // An empty view model is used instead of null, so callers always get a
                // DIBPartMaster_None object.
                result.DIBPartMaster_None = new ViewDIBLauffDataVm();
            }
            // When the lauff row is missing, PartNo is null here, and the lookup searches for a
            // row with a null PartNO.
            result.LauffMaster_None = await GetLauffMasterNoById(lauffMaster?.PartNo);

            // The claim happens only when a user id is given, a non-deleted row with that PartNo
            // exists, and its EditingBy is empty. If another user already holds it, nothing is
            // written, and the caller can read that user from LauffMaster_None.EditingBy.
            if(userid != null && result.LauffMaster_None != null)
            {
                if(result.LauffMaster_None.EditingBy == null)
                {
                    // The free-or-held check reads the row found by PartNo, but the write goes to
                    // the row loaded by id.
                    if (data != null)
                    {
                        data.EditingBy = userid;
                        // The time is in UTC. CancelEditingById clears EditingBy but leaves this
                        // timestamp in place.
                        data.EditedDT = DateTime.UtcNow;
                        await _dIBLauffMasterRepository.EditAsync(data);
                        await _dIBLauffMasterRepository.SaveAsync();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first non-deleted lauff row with that part number, mapped to
        /// DIBLauffMasterVM, as FindAsync supplies it.
        /// </summary>
        private async Task<DIBLauffMasterVM> GetLauffMasterNoById(string partNo)
        {
            return _mapper.Map<DIBLauffMasterVM>(await _dIBLauffMasterRepository.FindAsync(x => x.PartNO == partNo && !x.IsDelete));
        }

        /// <summary>
        /// Returns the Id of the first lauff row left after all filters, as text, or null when none
        /// is left. The Where calls run lazily, so they are only evaluated, and any conversion
        /// errors only thrown, at the final FirstOrDefault.
        /// </summary>
        public async Task<string> GetFramSize(DIBViewDetailsPartListVM dIBViewDetailsPartListVM)
        {
            var data = await _dIBLauffMasterRepository.GetAllDataAsync();

            // Starts from rows matching the frame size and the requested part type.
            var lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == dIBViewDetailsPartListVM.PartType);
            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.MainGroup3))
            {
                // The GearUnitType compared is the Value returned by GetCurrentInformation on
                // MainGroup3, not the raw MainGroup3 string.
                string MainGroup3Val = dIBViewDetailsPartListVM.MainGroup3.GetCurrentInformation().Value;

                lauffMasterData = lauffMasterData.Where(x => x.GearUnitType == MainGroup3Val);
            }

            // The branches below rebuild the set from the full data list, so the PartType and
            // MainGroup3 filters above no longer apply to their results.
            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.LIAFlange) || !string.IsNullOrEmpty(dIBViewDetailsPartListVM.BreakAccessory))
            {
                if (dIBViewDetailsPartListVM.BreakAccessory == "SR")
                {
                    // Same text key as the DIBR join. The first DIBOR row whose DIBES plus DIBESNo
                    // equals it supplies MotorFlange.
                    string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;
                    var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();

                    // The flange is the larger of MotorFlange plus BreakFlangeThickness and
                    // LIAFlange. For example, 250 + 15 = 265: with LIAFlange 300 the result is
                    // 300, and with LIAFlange 200 it is 265. A missing DIBOR row or a null value
                    // counts as 0. A non-numeric string throws a FormatException.
                    var dIBRFlange = ((Convert.ToDecimal(dIBOR?.MotorFlange) + Convert.ToDecimal(dIBViewDetailsPartListVM.BreakFlangeThickness)).CompareTo(Convert.ToDecimal(dIBViewDetailsPartListVM.LIAFlange)) < 0)
                                    ? Convert.ToDecimal(dIBViewDetailsPartListVM.LIAFlange)
                                    : (Convert.ToDecimal(dIBOR?.MotorFlange) + Convert.ToDecimal(dIBViewDetailsPartListVM.BreakFlangeThickness));
                    // Convert.ToInt32 rounds a decimal to the nearest even integer, so 262.5
                    // becomes 262 and 263.5 becomes 264. This branch looks for Type "RS" rows.
                    lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "RS" && x.Flange == Convert.ToInt32(dIBRFlange));
                }

                else if(dIBViewDetailsPartListVM.BreakAccessory == "BM")
                {
                    string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;

                    var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();
                    // For BM, the motor flange is used alone, with no added thickness and no
                    // LIAFlange comparison.
                    var dIBRFlange = Convert.ToDecimal(dIBOR?.MotorFlange);
                    lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.Flange == Convert.ToInt32(dIBRFlange));
                }

                else
                {
                    // Reached when LIAFlange is set but BreakAccessory is neither SR nor BM. It
                    // applies the same Type "BM" motor flange filter as the BM branch.
                    string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;

                    var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();

                    var dIBRFlange = Convert.ToDecimal(dIBOR?.MotorFlange);

                    lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.Flange == Convert.ToInt32(dIBRFlange));

                }

                // TF, IP and TW narrow whatever set the branch above produced. Any empty field is
                // skipped.
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TF))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.TF == dIBViewDetailsPartListVM.TF);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.IP))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.IP == dIBViewDetailsPartListVM.IP);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TW))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.TW == dIBViewDetailsPartListVM.TW);
                }
                // Each matching case below replaces the set with a fresh query on all rows, so the
                // TF, IP and TW filters above are dropped for that case.
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.BreakVDC))
                {
                    // The voltage label must match this exact text. The row Type must equal the
                    // request's HRHF, and BreakVDC must parse as a 16-bit integer; otherwise a
                    // FormatException or OverflowException is thrown.
                    if (dIBViewDetailsPartListVM.BreakAccessory == "SR" && dIBViewDetailsPartListVM.BreakSRVoltage == "EU Voltage (550V AC)")
                    {
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == dIBViewDetailsPartListVM.HRHF && x.Voltage550 == Convert.ToInt16(dIBViewDetailsPartListVM.BreakVDC));

                    }
                    if (dIBViewDetailsPartListVM.BreakAccessory == "SR" && dIBViewDetailsPartListVM.BreakSRVoltage == "US Voltage (575V AC)")
                    {
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == dIBViewDetailsPartListVM.HRHF && x.Voltage575 == Convert.ToInt16(dIBViewDetailsPartListVM.BreakVDC));

                    }
                    if (dIBViewDetailsPartListVM.BreakAccessory == "BM")
                    {
                        // Unlike the DIBOR lookups, this one matches DIBES and DIBESNo as two
                        // separate fields. A missing motor row gives a brake voltage of 0.
                        var dIBMotorData = (await _dIBMotorDataRepository.GetByConditionAsync(x => x.DIBES == dIBViewDetailsPartListVM.DIBES && x.DIBESNo == dIBViewDetailsPartListVM.DIBESNo)).FirstOrDefault();

                        // Only frame size and Voltage550 are checked here, so rows of any Type at
                        // that voltage can match.
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Voltage550 == Convert.ToInt16(dIBMotorData?.BrakeVoltage));

                    }
                    // Rows are chosen by the rectifier value, and only Type "BR" rows qualify.
                    if (dIBViewDetailsPartListVM.BreakAccessory == "BR")
                    {
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Rectifier136 == dIBViewDetailsPartListVM.Break_rectifier && x.Type == "BR");
                    }
                }
            }
            else if (dIBViewDetailsPartListVM.BreakAccessory == "BM")
            {
                string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;

                var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();

                var dIBRFlange = Convert.ToDecimal(dIBOR?.MotorFlange);

                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.Flange == Convert.ToInt32(dIBRFlange));

                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TF))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.TF == dIBViewDetailsPartListVM.TF);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.IP))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.IP == dIBViewDetailsPartListVM.IP);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TW))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.TW == dIBViewDetailsPartListVM.TW);
                }

            }

            // Narrows the current set to Type "RD" rows at that position. If the earlier steps
            // left no RD rows, the set becomes empty.
            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.HrPosition))
            {
                lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "RD" && x.HRPosition == Convert.ToInt16(dIBViewDetailsPartListVM.HrPosition));
            }

            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TbCableEntry))
            {
                // TbCableEntry is read as "terminal box/cable entry". For example, "TB1/M25" gives
                // TerminalBox "TB1" and CableEntry "M25". The first two assignments are replaced
                // by the third.
                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "FC" && x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[0]);

                // HRPosition is compared as text against the HrPosition string. An empty or null
                // HrPosition matches no row here.
                lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "FC" && x.HRPosition.ToString() == dIBViewDetailsPartListVM.HrPosition);


                // After this block, only Type "TB" rows remain. If the value has no "/",
                // Split('/')[1] throws an IndexOutOfRangeException, but only when some row reaches
                // that comparison.
                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "TB" && x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[0] && x.CableEntry == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[1]);
            }

            // Whenever a rectifier is given, this step replaces everything before it with Type
            // "BR" rows, whatever BreakAccessory says.
            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.Break_rectifier))
            {
                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Rectifier136 == dIBViewDetailsPartListVM.Break_rectifier && x.Type == "BR");
            }

            // "First" follows the order in which GetAllDataAsync returned the rows.
            return lauffMasterData.FirstOrDefault()?.Id.ToString();
        }

        /// <summary>
        /// Runs the same filter chain as GetFramSize, with three differences: the TF, IP and TW
        /// steps also require Type "BM", the BM voltage step requires Type "BV", and the result is
        /// grouped into a list.
        /// </summary>
        public async Task<List<DIBLauffMasterVM>> GetPartList(DIBViewDetailsPartListVM dIBViewDetailsPartListVM)
        {
            var data = await _dIBLauffMasterRepository.GetAllDataAsync();

            // Starts from rows matching the frame size and part type. The optional MainGroup3
            // filter comes next.
            var lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == dIBViewDetailsPartListVM.PartType);
            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.MainGroup3))
            {
                string MainGroup3Val = dIBViewDetailsPartListVM.MainGroup3.GetCurrentInformation().Value;

                lauffMasterData = lauffMasterData.Where(x => x.GearUnitType == MainGroup3Val);
            }

            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.LIAFlange) || !string.IsNullOrEmpty(dIBViewDetailsPartListVM.BreakAccessory))
            {
                if (dIBViewDetailsPartListVM.BreakAccessory == "SR")
                {
                    string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;
                    var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();

                    // Same larger-of rule as GetFramSize. For example, MotorFlange 250 with
                    // thickness 15 against LIAFlange 300 selects flange 300.
                    var dIBRFlange = ((Convert.ToDecimal(dIBOR?.MotorFlange) + Convert.ToDecimal(dIBViewDetailsPartListVM.BreakFlangeThickness)).CompareTo(Convert.ToDecimal(dIBViewDetailsPartListVM.LIAFlange)) < 0)
                                    ? Convert.ToDecimal(dIBViewDetailsPartListVM.LIAFlange)
                                    : (Convert.ToDecimal(dIBOR?.MotorFlange) + Convert.ToDecimal(dIBViewDetailsPartListVM.BreakFlangeThickness));
                    // The SR branch selects Type "RS" rows from the full data list.
                    lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "RS" && x.Flange == Convert.ToInt32(dIBRFlange));
                }

                else if(dIBViewDetailsPartListVM.BreakAccessory == "BM")
                {
                    string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;

                    var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();
                    var dIBRFlange = Convert.ToDecimal(dIBOR?.MotorFlange);
                    // For BM, the motor flange alone selects Type "BM" rows.
                    lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.Flange == Convert.ToInt32(dIBRFlange));
                }

                else
                {
                    string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;

                    var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();

                    var dIBRFlange = Convert.ToDecimal(dIBOR?.MotorFlange);

                    // Any other accessory, when LIAFlange is set, uses the same BM filter.
                    lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.Flange == Convert.ToInt32(dIBRFlange));

                }

                // Each of these steps also requires Type "BM", so they keep rows only when the
                // branch above produced BM rows.
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TF))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.TF == dIBViewDetailsPartListVM.TF);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.IP))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.IP == dIBViewDetailsPartListVM.IP);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TW))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.TW == dIBViewDetailsPartListVM.TW);
                }
                // As in GetFramSize, each matching case restarts from all rows and drops the
                // narrowing above.
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.BreakVDC))
                {
                    if (dIBViewDetailsPartListVM.BreakAccessory == "SR" && dIBViewDetailsPartListVM.BreakSRVoltage == "EU Voltage (550V AC)")
                    {
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == dIBViewDetailsPartListVM.HRHF && x.Voltage550 == Convert.ToInt16(dIBViewDetailsPartListVM.BreakVDC));

                    }
                    if (dIBViewDetailsPartListVM.BreakAccessory == "SR" && dIBViewDetailsPartListVM.BreakSRVoltage == "US Voltage (575V AC)")
                    {
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == dIBViewDetailsPartListVM.HRHF && x.Voltage575 == Convert.ToInt16(dIBViewDetailsPartListVM.BreakVDC));

                    }
                    if (dIBViewDetailsPartListVM.BreakAccessory == "BM")
                    {
                        var dIBMotorData = (await _dIBMotorDataRepository.GetByConditionAsync(x => x.DIBES == dIBViewDetailsPartListVM.DIBES && x.DIBESNo == dIBViewDetailsPartListVM.DIBESNo)).FirstOrDefault();

                        // The brake voltage from the motor data row selects Type "BV" rows at that
                        // Voltage550.
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BV" && x.Voltage550 == Convert.ToInt16(dIBMotorData?.BrakeVoltage));

                    }

                    // The rectifier case picks Type "BR" rows with a matching Rectifier136.
                    if (dIBViewDetailsPartListVM.BreakAccessory == "BR")
                    {
                        lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BR" && x.Rectifier136 == dIBViewDetailsPartListVM.Break_rectifier);
                    }
                }
            }
            else if (dIBViewDetailsPartListVM.BreakAccessory == "BM")
            {
                string dIBR = dIBViewDetailsPartListVM.DIBES + dIBViewDetailsPartListVM.DIBESNo;

                var dIBOR = (await _dIBORRepository.GetByConditionAsync(x => x.DIBES + x.DIBESNo == dIBR)).FirstOrDefault();

                var dIBRFlange = Convert.ToDecimal(dIBOR?.MotorFlange);

                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.Flange == Convert.ToInt32(dIBRFlange));


                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TF))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.TF == dIBViewDetailsPartListVM.TF);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.IP))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.IP == dIBViewDetailsPartListVM.IP);
                }
                if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TW))
                {
                    lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BM" && x.TW == dIBViewDetailsPartListVM.TW);
                }
            }

            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.HrPosition))
            {
                // Keeps only Type "RD" rows at the given position from the current set.
                lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "RD" && x.HRPosition == Convert.ToInt16(dIBViewDetailsPartListVM.HrPosition));
            }

            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.TbCableEntry))
            {
                // Four assignments in a row. Only the last takes effect, leaving Type "TB" rows
                // that match both the terminal box and the cable entry.
                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "FC" && x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[0]);
                lauffMasterData = lauffMasterData.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "FC" && x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[0] && x.HRPosition.ToString() == dIBViewDetailsPartListVM.HrPosition);
                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "FC" && x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[0]);
                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "TB" && x.TerminalBox == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[0] && x.CableEntry == dIBViewDetailsPartListVM.TbCableEntry.Split('/')[1]);
            }

            if (!string.IsNullOrEmpty(dIBViewDetailsPartListVM.Break_rectifier))
            {
                // A rectifier value always ends with Type "BR" rows, replacing all earlier
                // results.
                lauffMasterData = data.Where(x => x.FrameSize == dIBViewDetailsPartListVM.FrameSize && x.Type == "BR" && x.Rectifier136 == dIBViewDetailsPartListVM.Break_rectifier);
            }

            // Rows are grouped by LauffNo and PartNO, and the remaining fields come from the first
            // row of each group. For example, two rows L1/P1 with Ids 5 and 9 give one entry with
            // Id 5. ToList runs all the deferred filters here, so conversion errors appear at this
            // point.
            return (lauffMasterData.GroupBy(x => new { x.LauffNo, x.PartNO })
                                                   .Select(c => new DIBLauffMasterVM { Id = c.Select(x=>x.Id).FirstOrDefault(), LauffNo = c.Key.LauffNo, PartNO = c.Key.PartNO, Type = c.Select(x => x.Type).FirstOrDefault(), Flange = c.Select(x => x.Flange).FirstOrDefault(), CreatedBy = c.Select(x => x.CreatedBy).FirstOrDefault(), CreatedDate = c.Select(x => x.CreatedDate).FirstOrDefault(), ModifiedBy = c.Select(x => x.ModifiedBy).FirstOrDefault(), ModifiedDate = c.Select(x => x.ModifiedDate).FirstOrDefault()

                                                   })
                                                   .ToList());
        }

        /// <summary>
        /// The stored row is replaced by a fresh mapped entity. Only the created fields are copied
        /// from the stored row. If no row has that Id, they stay as mapped, and EditAsync is still
        /// called.
        /// </summary>
        public async Task Modify(EditDIBLauffMasterVM dIBLauffMasterVM, int? userid)
        {
            var dIBLauff = _mapper.Map<EditDIBLauffMasterVM, DIBLauffMaster>(dIBLauffMasterVM);
            dIBLauff.ModifiedBy = userid;
            var data = await GetById(dIBLauffMasterVM.Id);
            if (data != null)
            {
                dIBLauff.CreatedBy = data.CreatedBy;
                dIBLauff.CreatedDate = data.CreatedDate;
            }

            await _dIBLauffMasterRepository.EditAsync(dIBLauff);
            await _dIBLauffMasterRepository.SaveAsync();
        }

        /// <summary>
        /// Clears EditingBy only when the caller is the current holder. A missing row gives a null
        /// EditingBy, which never equals an int, so nothing happens in that case.
        /// </summary>
        public async Task CancelEditingById(int id,int userid)
        {
            var query = _dIBLauffMasterRepository.GetById(id);
            if (query?.EditingBy == userid)
            {
                query.EditingBy = null;
                await _dIBLauffMasterRepository.EditAsync(query);
                await _dIBLauffMasterRepository.SaveAsync();
            }
        }

        /// <summary>
        /// The page is cut from all lauff rows before the flange filter and the part lookup. So
        /// TotalItems counts every lauff row, and Items can hold fewer or more entries than
        /// pageSize.
        /// </summary>
        public async Task<PaginationResult<ViewDIBLauffMasterVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            IEnumerable<DIBLauffMaster> query = (await _dIBLauffMasterRepository.GetAllDataAsync()).OrderBy(x => x.Id);
            var count = query.Count();
            // For example, pageNumber 2 with pageSize 10 skips 10 rows and takes the next 10. Skip
            // treats a negative count as zero, so pageNumber 0 also starts at the first row.
            query = query.Skip((pageNumber - 1) * pageSize).Take(pageSize);

            var BreakAtFlangeSR = await _dIBRRepository.GetByConditionAsync(x => x.BreakAccessory == "SR");
            var MotorFlange = await _dIBRRepository.GetByConditionAsync(x => x.BreakAccessory == "BM");
            var DIBESdata = (from r in BreakAtFlangeSR
                             join s in MotorFlange on r.DIBES + r.DIBESNo equals s.DIBES + s.DIBESNo
                             select r).ToList();

            var LIAdata = (from r in DIBESdata
                           where r.LIAFlange != null
                           select r).ToList();

            var SRflangedata = DIBESdata.Select(x => x.LIAFlange).ToList();
            var liaFlanges = LIAdata.Select(x => x.LIAFlange).ToList();
            // Same flange rule as GetAllData, applied only to this page of lauff rows.
            var list = query.Where(x => x.Type != "SR" && x.Type != "BM"
                                        || x.Type == "SR" && SRflangedata.Contains(Convert.ToInt32(x.Flange))
                                        || x.Type == "BM" && SRflangedata.Contains(Convert.ToInt32(x.Flange))
                                        || x.Type == "SR" && liaFlanges.Contains(Convert.ToInt32(x.Flange))
                                        || x.Type == "BM" && liaFlanges.Contains(Convert.ToInt32(x.Flange))
                                        )
                                        .ToList();

            var result = list.Select(x => x.PartNO).ToList();

            var partlist = await _dIBPartMasterRepository.GetAllDataAsync();
            if (result != null)
            {
                // Part masters are taken from the whole part table, one per matching PartNumber,
                // even when several rows on the page share that number.
                partlist = partlist.Where(x => x.IsActive == true && result.Contains(x.PartNumber)).ToList();
            }
            else
            {
                partlist = (await _dIBPartMasterRepository.GetByConditionAsync(x => x.IsActive == true)).ToList();
            }

            var data = new List<ViewDIBLauffMasterVM>();
            foreach (var item in partlist)
            {
                data.Add(new ViewDIBLauffMasterVM { Id = item.Id, PartNo = item.PartNumber, Name = item.PartNumber });
            }

            // Expects HttpContext.Items["LoginUser"] to hold a UserResponse. If it is missing, .Id
            // throws a NullReferenceException. If it holds another type, the cast throws an
            // InvalidCastException.
            var userid = ((ViewModel.UserResponse)httpContextAccessor.HttpContext.Items["LoginUser"]).Id;

            var CurrentUser = await _userRepository.GetByConditionAsync(x => x.Id == userid);

            // First throws when no user has that Id. The IsDelete flag is set the same way on
            // every item, depending only on the caller's IsSuperAdmin value.
            if (CurrentUser.First().IsSuperAdmin == true)
            {
                foreach (var Item in data)
                {
                    Item.IsDelete = false;
                }
            }
            else
            {
                foreach (var Item in data)
                {
                    Item.IsDelete = true;
                }
            }


            // TotalItems is the count of all lauff rows, not the number of items returned.
            return new PaginationResult<ViewDIBLauffMasterVM>
            {
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = count,
                Items = data.OrderBy(x => x.Id).ToList()
            };
        }

        /// <summary>
        /// Starts from GetAllData's part entries and keeps those that have a lauff row matching
        /// each given filter. Every filter is checked on its own, so FrameSize 80 and Type "BM" can
        /// be met by two different rows of the same part.
        /// </summary>
        public async Task<PaginationResult<ViewDIBLauffMasterVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBLauffMasterByFilterVM dIBLauffMasterByFilterVM)
        {
            var data = await GetAllData();
            var rows = await _dIBLauffMasterRepository.GetAllDataAsync();

            if(dIBLauffMasterByFilterVM.FrameSize != null)
            {
                // A part is kept when any lauff row with its part number has the requested frame
                // size. A null filter value is skipped.
                data = data.FindAll(x => rows.Any(r => r.PartNO == x.PartNo && r.FrameSize == dIBLauffMasterByFilterVM.FrameSize));
            }
            if (dIBLauffMasterByFilterVM.PartNo != null)
            {
                // The part number must match exactly, with case counted.
                data = data.FindAll(x => x.PartNo == dIBLauffMasterByFilterVM.PartNo);
            }
            if (dIBLauffMasterByFilterVM.Type != null)
            {
                data = data.FindAll(x => rows.Any(r => r.PartNO == x.PartNo && r.Type == dIBLauffMasterByFilterVM.Type));
            }
            if (dIBLauffMasterByFilterVM.Flange != null)
            {
                data = data.FindAll(x => rows.Any(r => r.PartNO == x.PartNo && r.Flange == dIBLauffMasterByFilterVM.Flange));
            }

            // Paging happens after filtering, so TotalItems and Items agree. For example, page 3
            // with size 20 returns filtered entries 41 to 60, ordered by part master Id.
            IEnumerable<ViewDIBLauffMasterVM> query = data.OrderBy(x => x.Id);
            var count = query.Count();
            query = query.Skip((pageNumber - 1) * pageSize).Take(pageSize);

            return new PaginationResult<ViewDIBLauffMasterVM>
            {
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = data.Count,
                Items = query.ToList()
            };
        }
    }
}
