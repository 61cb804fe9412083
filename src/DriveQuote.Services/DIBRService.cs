/*
 * Manages the catalogue records held in the DIBR repository: listing, paging and filtering them,
 * building RPM option lists and a technical-details sheet for a selected configuration, and saving
 * new or edited records. Lookups across the DIBR, DIBOR, DIBMO, motor-data and combo repositories
 * are joined by composed strings rather than keys; for example, a motor key is DIBES + DIBESNo.
 * Create and Modify first fill speed and power from motor data, then derive output speed and
 * torque through the two static Calculate methods, in that order. GetDataById and
 * CancelEditingById share the EditingBy field as a per-record edit claim.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace DriveQuote.Services
{
    public class DIBRService : BaseService<DIBR>, IDIBRService
    {
        /// <summary>
        /// All repositories come from the same unit of work passed to the constructor, so every
        /// read here works against one shared unit of work, and saves are issued through the DIBR
        /// repository.
        /// </summary>
        private readonly IRepository<DIBR> _dIBRRepository;
        private readonly IRepository<DIBOR> _dIBORRepository;
        private readonly IRepository<DIBMO> _dIBMORepository;
        private readonly IRepository<DIBMotorData> _dIBMotorDataRepository;
        private readonly IRepository<DIBComboRPMAndRatio> _dIBComboRPMAndRatioRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public DIBRService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _dIBRRepository = unitOfWork.GetRepository<DIBR>();
            _dIBORRepository = unitOfWork.GetRepository<DIBOR>();
            _dIBMORepository = unitOfWork.GetRepository<DIBMO>();
            _dIBMotorDataRepository = unitOfWork.GetRepository<DIBMotorData>();
            _dIBComboRPMAndRatioRepository = unitOfWork.GetRepository<DIBComboRPMAndRatio>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        /// <summary>
        /// Returns every record not flagged IsDelete, mapped to view models. Task.FromResult only
        /// wraps the synchronous query, so nothing is awaited on the database.
        /// </summary>
        public async Task<List<DIBRVM>> GetAllData()
        {
            var result = new List<DIBRVM>();
            var entites = _dIBRRepository.FindAll(x => !x.IsDelete);
            result = await Task.FromResult(_mapper.Map<List<DIBRVM>>(entites).ToList());
            return result;
        }

        /// <summary>
        /// MainGroup1Id selects a DIBOR row whose GBRR text starts the match key, MainGroup2 is an
        /// optional middle part, and MainGroup3Id points at a DIBR row whose DIBES + DIBESNo gives
        /// the motor key used for filtering.
        /// </summary>
        public async Task<List<RPMVM>> GetRPM(int MainGroup1Id, string MainGroup2, int MainGroup3Id)
        {
            var result = new List<RPMVM>();

            var dIBOR = _dIBORRepository.FindAll(x => x.Id == MainGroup1Id && !x.IsDelete).FirstOrDefault();
            var MainGroup3Val = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && !x.IsDelete).Select(x => x.DIBES + x.DIBESNo).FirstOrDefault();

            // A record matches when its Description + DescValue equals GBRR, a space and
            // MainGroup2, and its own DIBES + DIBESNo equals the motor key.
            var data = _dIBRRepository.FindAll(x => x.Description + x.DescValue == dIBOR.GBRR + " " + MainGroup2 && x.DIBES + x.DIBESNo == MainGroup3Val && !x.IsDelete).ToList();
            var rpmList = _mapper.Map<List<DIBRRPMVM>>(data);
            // Builds the combo key as GBRR, then " " + MainGroup2 only when it is not null, then "
            // " + motor key. With GBRR "G", MainGroup2 "2" and motor key "M", the key is "G 2 M";
            // with a null MainGroup2 it is "G M". It is compared with each combo row's GBRR + " "
            // + Motor.
            var Combo = dIBOR.GBRR;
            if (MainGroup2 != null)
                Combo = Combo + " " + MainGroup2;
            Combo = Combo + " " + MainGroup3Val;
            var CompleteCombo = _dIBComboRPMAndRatioRepository.FindAll(x => x.GBRR + " " + x.Motor == Combo && !x.IsDelete).ToList();

            foreach (var item in rpmList)
            {
                // The per-row stage key joins Description + DescValue, a space, the motor key,
                // then Stage1 and Stage2 with no separators. The first combo row with an equal
                // Combo supplies the price and flags.
                string comboStage = item.Description + item.DescValue + " " + item.DIBES + item.DIBESNo + item.Stage1 + item.Stage2;

                item.Price = CompleteCombo.Find(x => x.Combo == comboStage)?.Price;
                // Each Disabled flag is false only when the matching combo column, lowercased and
                // trimmed, equals "y". When no combo row matches, the comparison is null == "y",
                // which is false, so the option ends up disabled.
                item.BrakeDisabled = CompleteCombo.Find(x => x.Combo == comboStage)?.Brake.ToLower().Trim() == "y" ? false : true;
                item.RSDisabled = CompleteCombo.Find(x => x.Combo == comboStage)?.RS.ToLower().Trim() == "y" ? false : true;
                item.VDisabled = CompleteCombo.Find(x => x.Combo == comboStage)?.V.ToLower().Trim() == "y" ? false : true;

            }

            result = _mapper.Map<List<DIBRRPMVM>, List<RPMVM>>(rpmList).ToList();
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Builds a two-column sheet of label and value rows for one chosen configuration. Values
        /// come partly from the request model as given and partly from lookups keyed by the ids and
        /// strings it carries. The rows always come out in the fixed order below.
        /// </summary>
        public async Task<List<DIBTechnicalDetailsVM>> DIBViewDetails(DIBViewDetailsVM dIBViewDetailsVM)
        {
            var MasterGBRRVal = _dIBORRepository.FindAll(x => !x.IsDelete);

            var DIBRQueryableVal = _dIBRRepository.FindAll(x => !x.IsDelete);
            var DIBMOQueryableVal = _dIBMORepository.FindAll(x => !x.IsDelete);
            var DIBMotorDataQueryableVal = _dIBMotorDataRepository.FindAll(x => !x.IsDelete);

            var dIBORVal = MasterGBRRVal.Where(x => x.Id == dIBViewDetailsVM.ParamMainGroup1).FirstOrDefault();
            var dIBORValGearBox = MasterGBRRVal.Where(x => x.Id == dIBViewDetailsVM.GearBox).FirstOrDefault();

            // The motor key for ParamMainGroup3, taken as DIBES + DIBESNo of that record. It
            // drives the DIBMO frame-size lookup and the motor-data motor-type lookup.
            var mainGroup3Val = DIBRQueryableVal.Where(x => x.Id == dIBViewDetailsVM.ParamMainGroup3 && !x.IsDelete).AsEnumerable().DistinctBy(s => s.DIBES + s.DIBESNo).Select(a => a.DIBES + a.DIBESNo).FirstOrDefault();

            // F20 is built like the combo key in GetRPM, but here only an empty string counts as a
            // missing ParamMainGroup2, whereas GetRPM tests for null.
            var F20 = dIBORVal?.GBRR;
            if (dIBViewDetailsVM.ParamMainGroup2 != "")
                F20 = F20 + " " + dIBViewDetailsVM.ParamMainGroup2;
            F20 = F20 + " " + mainGroup3Val;
            // The record picked by RId == Rpm supplies only its output speed (DIBSNA). The gearbox
            // record used for ratio, torque, power and speeds is the one whose F20 equals the
            // built key and whose DIBSNA is the same.
            var dIBRpmVal = DIBRQueryableVal.Where(x => x.RId == dIBViewDetailsVM.Rpm).FirstOrDefault();
            var dIBMGBRPVal = DIBRQueryableVal.Where(x => x.F20 == F20 && x.DIBSNA == dIBRpmVal.DIBSNA).FirstOrDefault();
            var DIBMOVal = DIBMOQueryableVal.Where(x => x.FrameSize == mainGroup3Val && !x.IsDelete).FirstOrDefault();
            var DIBMotorDataValMotorType = DIBMotorDataQueryableVal.Where(x => x.MotorType == mainGroup3Val && !x.IsDelete).FirstOrDefault();
            var DIBMotorDataValBreakVoltage = DIBMotorDataQueryableVal.Where(x => x.Id == dIBViewDetailsVM.BrakeVoltage && !x.IsDelete).FirstOrDefault();
            // BreakSize is matched against DIBMO ids. DistinctBy on BrakeSize runs in memory after
            // AsEnumerable, and the first remaining row supplies the brake size.
            var DIBMOValBrakeVol = DIBMOQueryableVal.Where(x => x.Id == dIBViewDetailsVM.BreakSize && !x.IsDelete).AsEnumerable().DistinctBy(x => x.BrakeSize).FirstOrDefault();

            // The description starts from TypeR, adds " " + group 2 and " " + motor key, then "/"
            // + brake size. The option codes HRHF, Tf, VFan, Rs, TwoW and C follow with no
            // separators. Only an exact empty string skips a request part.
            var description = dIBORVal is not null ? dIBORVal.TypeR : "";
            description += dIBViewDetailsVM.ParamMainGroup2 != "" ? " " + dIBViewDetailsVM.ParamMainGroup2 : "";
            description += mainGroup3Val != null ? " " + mainGroup3Val : "";
            description += DIBMOValBrakeVol is not null ? "/" + DIBMOValBrakeVol.BrakeSize : "";
            description += dIBViewDetailsVM.HRHF != "" ? dIBViewDetailsVM.HRHF : "";
            description += dIBViewDetailsVM.Tf != "" ? dIBViewDetailsVM.Tf : "";
            description += dIBViewDetailsVM.VFan != "" ? dIBViewDetailsVM.VFan : "";
            description += dIBViewDetailsVM.Rs != "" ? dIBViewDetailsVM.Rs : "";
            description += dIBViewDetailsVM.TwoW != "" ? dIBViewDetailsVM.TwoW : "";
            description += dIBViewDetailsVM.C != "" ? dIBViewDetailsVM.C : "";

            var result = new List<DIBTechnicalDetailsVM>();


            result.Add(new DIBTechnicalDetailsVM { PartName = "Descriptions", PartDetails = description });
            // Numeric columns are turned into text with ToString. When no gearbox record matched,
            // the null-conditional leaves the value null instead of failing.
            result.Add(new DIBTechnicalDetailsVM { PartName = "Ratio", PartDetails = dIBMGBRPVal?.I.ToString() });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Output Shaft(mm)", PartDetails = dIBViewDetailsVM.Output_shaft });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Output Torque(NM)", PartDetails = dIBMGBRPVal?.DIBSMA.ToString() });
            result.Add(new DIBTechnicalDetailsVM { PartName = "SP.Lubricant", PartDetails = dIBViewDetailsVM.SpecialLubricant });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Motor Side Oil Seal", PartDetails = dIBViewDetailsVM.MotorSideOilSeal });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Painting", PartDetails = dIBORVal?.Paint });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Output RPM", PartDetails = dIBMGBRPVal?.DIBSNA.ToString() });
            result.Add(new DIBTechnicalDetailsVM { PartName = "MTG Position", PartDetails = dIBViewDetailsVM.Mtg_position });
            result.Add(new DIBTechnicalDetailsVM { PartName = "O/P Flange(mm)", PartDetails = dIBViewDetailsVM.Output_flange });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Serv.Factor", PartDetails = dIBMGBRPVal?.DIBSSEWFB.ToString() });
            // This row is always emitted with no value.
            result.Add(new DIBTechnicalDetailsVM { PartName = "Dor with RS", PartDetails = null });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Power(KW)", PartDetails = dIBMGBRPVal?.PM.ToString() });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Duty Type", PartDetails = DIBMotorDataValMotorType?.CyclicDurationFactor });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Elect. Current(a)", PartDetails = DIBMotorDataValMotorType?.RatedCurrent });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Frequency", PartDetails = DIBMotorDataValMotorType?.MotorFrequency });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Insulation", PartDetails = DIBMotorDataValMotorType?.ThermalClass });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Enclouser", PartDetails = dIBViewDetailsVM.Ip });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Tbox / Cable", PartDetails = dIBViewDetailsVM.TbCableEntry });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Spl. Insturction", PartDetails = dIBViewDetailsVM.Special_instruction });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Motor RPM", PartDetails = dIBMGBRPVal?.DIBSPRM.ToString() });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Power Factor", PartDetails = DIBMotorDataValMotorType?.COS });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Voltage(v)", PartDetails = DIBMotorDataValMotorType?.MotorVoltage });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Brake Rectifier", PartDetails = dIBViewDetailsVM.Break_rectifier });
            // Force-cooling, backstop-torque and lift-off-speed values are shown only when the
            // request's VFan or Rs option is non-empty; otherwise the row is still added but left
            // null.
            result.Add(new DIBTechnicalDetailsVM { PartName = "Force Cooling", PartDetails = dIBViewDetailsVM.VFan != "" ? DIBMotorDataValMotorType?.ForceCoolingFan : null });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Brake Voltage", PartDetails = DIBMotorDataValBreakVoltage?.BrakeVoltage });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Brake Torque(NM)", PartDetails = dIBViewDetailsVM.BreakTorque });
            result.Add(new DIBTechnicalDetailsVM { PartName = "BackStop Torque", PartDetails = dIBViewDetailsVM.Rs != "" ? DIBMotorDataValMotorType?.BackStopTorque : null });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Liftoff Speed", PartDetails = dIBViewDetailsVM.Rs != "" ? DIBMotorDataValMotorType?.LiftOffSpeed : null });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Motor Optional", PartDetails = dIBViewDetailsVM.Motor_optional });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Gear Box Additional", PartDetails = dIBViewDetailsVM.Gearbox_additional });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Gear Box Optional", PartDetails = dIBORValGearBox?.SpecialityGB });
            result.Add(new DIBTechnicalDetailsVM { PartName = "2W", PartDetails = dIBViewDetailsVM.TwoW });
            result.Add(new DIBTechnicalDetailsVM { PartName = "C", PartDetails = dIBViewDetailsVM.C });
            // The comparison is exact and case-sensitive, so this row appears only for the
            // lowercase string "yes".
            if (dIBViewDetailsVM.BrakeMotorWithoutBrake == "yes")
            {
                result.Add(new DIBTechnicalDetailsVM { PartName = "Brake Motor Without Brake", PartDetails = "Yes" });
            }
            result.Add(new DIBTechnicalDetailsVM { PartName = "HSN Code", PartDetails = DIBMOVal?.IndianCode });
            result.Add(new DIBTechnicalDetailsVM { PartName = "GST", PartDetails = DIBMOVal?.GST.ToString() });
            result.Add(new DIBTechnicalDetailsVM { PartName = "Total", PartDetails = dIBViewDetailsVM.Total });


            return await Task.FromResult(result);
        }
        public async Task Create(CreateDIBRVM dIBRVM, int? userid)
        {
            var motorData = _dIBMotorDataRepository.Find(x => x.MotorType == (dIBRVM.DIBES + dIBRVM.DIBESNo) && !x.IsDelete);
            if (motorData != null)
            {
                dIBRVM.DIBSPRM = motorData.MotorSpeed;
                dIBRVM.PM = motorData.MotorPower;
            }
            if (dIBRVM.I != null && dIBRVM.DIBSPRM != null)
            {
                dIBRVM.DIBSNA = CalculateDIBSNA(dIBRVM.I, dIBRVM.DIBSPRM);
            }
            if (dIBRVM.PM != null && dIBRVM.DIBSNA != null)
            {
                dIBRVM.DIBSMA = CalculateDIBSMA(dIBRVM.PM, dIBRVM.EFF, dIBRVM.DIBSNA);
            }

            var dIBR = _mapper.Map<CreateDIBRVM, DIBR>(dIBRVM);
            dIBR.CreatedBy = userid;
            dIBR.CreatedDate = DateTime.Now;

            await _dIBRRepository.AddAsync(dIBR);
            await _dIBRRepository.SaveAsync();
        }

        #region "DIBSNA and DIBSMA Calculation code"
        /// <summary>
        /// Output speed is motor speed divided by ratio, rounded half away from zero to a step that
        /// grows with the size. The steps are 0.001 below 0.01, 0.01 below 1, 0.1 below 10, 1 below
        /// 1000, and 5 from there up. For example, 1400 / 17.3 = 80.92 rounds to 81, and 1400 / 350
        /// = 4 stays 4.0. Results under 0.001, including negatives, fall through every branch and
        /// return 0. Both arguments must have values.
        /// </summary>
        public static decimal CalculateDIBSNA(decimal? i, decimal? dIBSPRM)
        {
            double dIBSNA = 0;
            var dIBSPRM_1 = (double)dIBSPRM.Value;
            var I_1 = (double)i.Value;
            var x = dIBSPRM_1 / I_1;
            if (x >= 0.001 && x < .01)
            {
                dIBSNA = (Math.Round((x / .001), MidpointRounding.AwayFromZero) * 0.001);
            }
            else if (x >= .01 && x < 1)
            {
                dIBSNA = (Math.Round((x / .01), MidpointRounding.AwayFromZero) * 0.01);
            }
            else if (x >= 1 && x < 10)
            {
                dIBSNA = (Math.Round((x / .1), MidpointRounding.AwayFromZero) * 0.1);
            }
            else if (x >= 10 && x < 1000)
            {
                dIBSNA = (Math.Round((x / 1), MidpointRounding.AwayFromZero) * 1);
            }
            else if (x >= 1000)
            {
                dIBSNA = (Math.Round((x / 5), MidpointRounding.AwayFromZero) * 5);
            }
            return (decimal)dIBSNA;
        }
        /// <summary>
        /// Output torque is power × 9550 × EFF ÷ output speed, with a null EFF treated as 1. It is
        /// rounded half away from zero to steps of 0.1 below 10, 1 below 200, 5 below 800, 10 below
        /// 10000, and 100 from there up. For example, 1.5 × 9550 / 81 = 176.85 rounds to 177.
        /// Negative values match no branch and return 0.
        /// </summary>
        public static decimal CalculateDIBSMA(decimal? pM, decimal? eFF, decimal? dIBSNA)
        {
            double MotorSMA = 0;
            var pM_1 = (double)pM.Value;
            var dIBSNA_1 = (double)dIBSNA.Value;
            var hf = eFF is null ? 1 : Convert.ToDouble(eFF);
            double x = ((pM_1 * 9550 * hf) / dIBSNA_1);
            if (x >= .0000 && x < 10)
            {
                MotorSMA = (Math.Round((x / .1), MidpointRounding.AwayFromZero) * 0.1);
            }
            else if (x >= 10 && x < 200)
            {
                MotorSMA = (Math.Round((x / 1), MidpointRounding.AwayFromZero) * 1);
            }
            else if (x >= 200 && x < 800)
            {
                MotorSMA = (Math.Round((x / 5), MidpointRounding.AwayFromZero) * 5);
            }
            else if (x >= 800 && x < 10000)
            {
                MotorSMA = (Math.Round((x / 10), MidpointRounding.AwayFromZero) * 10);
            }
            else if (x >= 10000)
            {
                MotorSMA = (Math.Round((x / 100), MidpointRounding.AwayFromZero) * 100);
            }
            return (decimal)MotorSMA;
        }
        #endregion
        /// <summary>
        /// Uses the same derivation order as Create. The stored record's CreatedBy and CreatedDate
        /// are copied onto the newly mapped entity, so the edit does not replace them with whatever
        /// the edit model carried.
        /// </summary>
        public async Task Modify(EditDIBRVM dIBRVM, int? userid)
        {
            var motorData = _dIBMotorDataRepository.Find(x => x.MotorType == (dIBRVM.DIBES + dIBRVM.DIBESNo) && !x.IsDelete);
            if (motorData != null)
            {
                dIBRVM.DIBSPRM = motorData.MotorSpeed;
                dIBRVM.PM = motorData.MotorPower;
            }
            if (dIBRVM.I != null && dIBRVM.DIBSPRM != null)
            {
                dIBRVM.DIBSNA = CalculateDIBSNA(dIBRVM.I, dIBRVM.DIBSPRM);
            }
            if (dIBRVM.PM != null && dIBRVM.DIBSNA != null)
            {
                dIBRVM.DIBSMA = CalculateDIBSMA(dIBRVM.PM, dIBRVM.EFF, dIBRVM.DIBSNA);
            }

            var dIBR = _mapper.Map<EditDIBRVM, DIBR>(dIBRVM);
            dIBR.ModifiedBy = userid;
            var oldDibr = await GetById(dIBR.Id);
            if (oldDibr is not null)
            {
                dIBR.CreatedBy = oldDibr.CreatedBy;
                dIBR.CreatedDate = oldDibr.CreatedDate;
            }

            await _dIBRRepository.EditAsync(dIBR);
            await _dIBRRepository.SaveAsync();
        }

        /// <summary>
        /// When a user id is given and the record is not already claimed, the record is marked as
        /// being edited by that user and saved at once. An existing claim by someone else is left
        /// in place. The returned model always reports the current holder's full name, so the
        /// caller can tell who holds the record.
        /// </summary>
        public async Task<DIBRByIdVM> GetDataById(int id, int? userid = null)
        {
            var result = _dIBRRepository.GetById(id);
            if (userid.HasValue && result is not null)
            {
                if (result.EditingBy is null)
                {
                    result.EditingBy = userid;
                    _dIBRRepository.Edit(result);
                    _dIBRRepository.Save();
                }
            }
            var model = new DIBRByIdVM();
            model = _mapper.Map<DIBRByIdVM>(result);
            if (model != null)
                model.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return model;
        }

        /// <summary>
        /// Loads and maps all non-deleted records, then counts, orders by descending Id and pages
        /// in memory. pageNumber is 1-based: page 3 of size 10 skips 20 items and takes 10.
        /// </summary>
        public async Task<PaginationResult<DIBRVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var items = new List<DIBRVM>();
            var entites = _dIBRRepository.FindAll(x => !x.IsDelete);
            var data = _mapper.Map<List<DIBRVM>>(entites);
            var totalCount =data.Count();
            items = data.OrderByDescending(x=>x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PaginationResult<DIBRVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            };
        }
        /// <summary>
        /// Releases the edit claim only when it is held by the given user. A missing record or a
        /// claim held by another user leaves everything unchanged.
        /// </summary>
        public async Task CancelEditingById(int id, int userId)
        {
            var dibrById = _dIBRRepository.GetById(id);
            if (dibrById?.EditingBy == userId)
            {
                dibrById.EditingBy = null;
                await _dIBRRepository.EditAsync(dibrById);
                await _dIBRRepository.SaveAsync();
            }
        }

        /// <summary>
        /// Each WhereIf receives a flag that is false when its filter field is null or empty, or
        /// when PM has no value. Text filters trim the input and lowercase both sides for a
        /// case-insensitive substring match. Deleted records are always excluded.
        /// </summary>
        public async Task<PaginationResult<DIBRVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBRByFilterVM dIBRByFilterVM)
        {
            var entites = _dIBRRepository.Query()
                        .WhereIf(!string.IsNullOrEmpty(dIBRByFilterVM.DIBES), e => e.DIBES.ToLower().Contains(dIBRByFilterVM.DIBES.Trim().ToLower()))
                        .WhereIf(!string.IsNullOrEmpty(dIBRByFilterVM.Description), e => e.Description.ToLower().Contains(dIBRByFilterVM.Description.Trim().ToLower()))
                        .WhereIf(dIBRByFilterVM.PM.HasValue, e => e.PM == dIBRByFilterVM.PM)
                        .Where(e => e.IsDelete == false);


            // Unlike GetAllDataByPagination, counting, ordering and paging run on the composed
            // query, and only the current page is materialized and mapped.
            var total = entites.Count();
            var items = entites.OrderByDescending(x=>x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

            var returnList = _mapper.Map<List<DIBR>, List<DIBRVM>>(items);

            return new PaginationResult<DIBRVM>
            {
                Items = returnList,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            };

        }
    }
}
