/*
 * Updates an existing quotation from edited view models and returns the result mapped for display.
 * The edit runs in stages. First it deletes stored detail rows, their XML tech data and
 * attachments whose ids the caller no longer sends, saving each deletion on its own. It then maps
 * the header and details into a fresh entity, sets contact fields, approval routing and approved
 * percentages, and keeps creation data from the stored record. For seeding quotations it rebuilds
 * the approved discount log from the details before the header is saved, and last it updates
 * fields of the attachments the caller kept.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Net.Mail;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public partial class QuotationHeaderService : BaseService<QuotationHeader>, IQuotationHeaderService
    {
        /// <summary>
        /// QuotationDetailVMList supplies the details mapped onto the entity, while the details
        /// inside quotationHeaderVM decide approval routing; quotationattachmentVM becomes the
        /// attachment collection, and quotationHeaderVM.QuotationAttachmentList names the stored
        /// attachments to keep and update.
        /// </summary>
        public async Task<ViewQuotationHeaderByIdVM> EditAsync(EditQuotationHeaderVM quotationHeaderVM, int userId, List<QuotationDetailVM> QuotationDetailVMList, List<QuotationAttachmentVM> quotationattachmentVM)
        {
            // A null detail list skips this deletion, so stored details and tech data stay
            // untouched; an empty list instead deletes every stored detail of this header.
            if (QuotationDetailVMList != null)
            {
                // Ids of zero or null mark new rows not yet stored, so only the nonzero ids count
                // as details to keep; for example ids 5, 0 and 7 keep stored details 5 and 7 and
                // delete any others.
                var oldQuotaionDeatailsIdList = QuotationDetailVMList.Where(e => e.Id != 0 && e.Id != null).Select(x => x.Id).ToList();
                // Tech data is matched by QuotationDetailId and deleted and saved before the
                // detail rows themselves, so none of it is left referring to a removed detail.
                var quotationXMLTechDataList = _quotationXMLTechDataRepository.FindAll(x => x.QuotationHeaderId == quotationHeaderVM.Id && !oldQuotaionDeatailsIdList.Contains(x.QuotationDetailId)).ToList();
                _quotationXMLTechDataRepository.DeleteRange(quotationXMLTechDataList);
                await _quotationXMLTechDataRepository.SaveAsync();

                var quotationDetailList = _quotationDetailRepository.FindAll(x => x.QuotationHeaderId == quotationHeaderVM.Id && !oldQuotaionDeatailsIdList.Contains(x.Id)).ToList();
                _quotationDetailRepository.DeleteRange(quotationDetailList);
                await _quotationDetailRepository.SaveAsync();

            }
            // Starts empty so that, when the header sends no attachment list, the filter below
            // matches and deletes every stored attachment of this quotation.
            var AttachmnetIdList = new List<int?>();
            if (quotationHeaderVM.QuotationAttachmentList != null)
            {
                AttachmnetIdList = quotationHeaderVM.QuotationAttachmentList.Where(e => e.Id != 0 && e.Id != null).Select(x => x.Id).ToList();
            }
            var quotationAttachmentList = _quotationAttachmentRepository.FindAll(x => x.QuotationHeaderId == quotationHeaderVM.Id && !AttachmnetIdList.Contains(x.Id)).ToList();
            _quotationAttachmentRepository.DeleteRange(quotationAttachmentList);
            await _quotationAttachmentRepository.SaveAsync();

            // The editing user's employee record may be absent; the approval steps below then end
            // with a null waiting employee.
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            // The entity is built from the view model rather than loaded, so its fields come from
            // the mapping and the steps below; only creation fields and, in some cases, approval
            // state are copied back from stored data later.
            var Quotation = _mapper.Map<QuotationHeader>(quotationHeaderVM);
            Quotation.QuotationDetails = _mapper.Map<List<QuotationDetailVM>, List<QuotationDetail>>(QuotationDetailVMList);

            // When the chosen contact is found, its name, email and mobile overwrite the
            // quotation's contact fields; otherwise the mapped values stay.
            var contactInfo = _customerContactInfoRepository.Find(x => x.Id == quotationHeaderVM.CustomerContactInformationId);
            if (contactInfo != null)
            {
                Quotation.ContactName = contactInfo.Name;
                Quotation.ContactEmail = contactInfo.Email;
                Quotation.ContactPhone = contactInfo.Mobile;
            }
            // If any detail line has the PP order type, PP approval becomes pending and waits on
            // the result of GetOutOfOfficeUser for the employee's approval user, or on the
            // employee's own id when no approval user is set; with no PP lines the waiting
            // employee is 0 and the status null.
            if (quotationHeaderVM.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.PP.ToString()))
            {
                Quotation.WaitingEmployeePP = employee?.QuotationApprovalUserId != null ? await _commonService.GetOutOfOfficeUser((int)employee.QuotationApprovalUserId) : employee?.Id;
                Quotation.SeedingApprovalStatusPP = ApprovalStatus.Pending.ToString();
            }
            else
            {
                Quotation.WaitingEmployeePP = 0;
                Quotation.SeedingApprovalStatusPP = null;
            }

            // Same rule for lines of the Drive order type, which set the SD waiting employee and
            // SD status.
            if (quotationHeaderVM.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.Drive.ToString()))
            {
                Quotation.WaitingEmployeeSD = employee?.QuotationApprovalUserId != null ? await _commonService.GetOutOfOfficeUser((int)employee.QuotationApprovalUserId) : employee?.Id;
                Quotation.SeedingApprovalStatusSD = ApprovalStatus.Pending.ToString();
            }
            else { 
                Quotation.WaitingEmployeeSD = 0;
                Quotation.SeedingApprovalStatusSD = null;
            }

            Quotation.QuotationAttachments = _mapper.Map<List<QuotationAttachment>>(quotationattachmentVM);

            // Stored data for the same id supplies creation fields and, when the quotation type is
            // unchanged, the earlier approval state.
            var oldQuotationData = GetDataById(quotationHeaderVM.Id, userId);
            if (oldQuotationData != null)
            {
                // For a seeding quotation every line's approved percentage is set to its discount;
                // for other types only seeding lines get that, and the rest keep the value mapped
                // from the view model.
                if (Quotation.SeedingQuotationTypeValue == QuotationType.Seeding.ToString())
                {
                    foreach (var item in Quotation.QuotationDetails)
                    {
                        item.ApprovedPercentage = item.DiscountPercentage;
                    }
                }
                if (Quotation.SeedingQuotationTypeValue != QuotationType.Seeding.ToString())
                {
                    foreach (var item in Quotation.QuotationDetails)
                    {
                        if (item.SeedingOrderTypeValue == QuotationType.Seeding.ToString())
                        {
                            item.ApprovedPercentage = item.DiscountPercentage;
                        }
                        else {
                            item.ApprovedPercentage = item.ApprovedPercentage;
                        }
                    }
                }

                Quotation.CreatedBy = oldQuotationData.CreatedBy;
                Quotation.CreatedDate = oldQuotationData.CreatedDate;
                Quotation.DocumentCreatorId = oldQuotationData.DocumentCreatorId;
                // Self-approval follows a change of quotation type: switching to a non-seeding
                // type clears it, and switching to seeding sets it. Keeping the same type restores
                // the stored flag and both stored approval statuses, replacing the pending states
                // set above.
                if (oldQuotationData.SeedingQuotationTypeValue != quotationHeaderVM.SeedingQuotationTypeValue && quotationHeaderVM.SeedingQuotationTypeValue != QuotationType.Seeding.ToString())
                {
                    Quotation.IsSelfApproved = false;
                }
                else if (oldQuotationData.SeedingQuotationTypeValue != quotationHeaderVM.SeedingQuotationTypeValue && quotationHeaderVM.SeedingQuotationTypeValue == QuotationType.Seeding.ToString())
                {
                    Quotation.IsSelfApproved = true;
                }
                else
                {
                    Quotation.IsSelfApproved = oldQuotationData.IsSelfApproved; ;
                    Quotation.SeedingApprovalStatusPP = oldQuotationData.ApprovalStatusPP;
                    Quotation.SeedingApprovalStatusSD = oldQuotationData.ApprovalStatusSD;
                }
            }
            // Seeding quotations carry a snapshot of their lines in an approved discount log. An
            // existing log for this header is looked up first, and its old detail rows are marked
            // for deletion so only the current lines remain.
            if (Quotation.SeedingQuotationTypeValue == QuotationType.Seeding.ToString())
            {
                var ApprovedDisCountLogExist = _quotationApprovedDiscountLogRepository.GetAll().Where(e => e.QuotationHeaderId == quotationHeaderVM.Id).FirstOrDefault();

                var ApprovedDisCountLogDetailslist = ApprovedDisCountLogExist != null ? _quotationApprovedDiscountLogDetailsRepository.GetAll().Where(e => e.QuotationApprovedDiscountLogId == ApprovedDisCountLogExist.Id).ToList() : null;


                if (ApprovedDisCountLogDetailslist != null && ApprovedDisCountLogDetailslist.Count > 0)
                {
                    _quotationApprovedDiscountLogDetailsRepository.DeleteRange(ApprovedDisCountLogDetailslist);
                }

                Quotation.ApprovedDiscountLog = new QuotationApprovedDiscountLog();
                var ApprovedDiscountLog = new QuotationApprovedDiscountLog()
                {
                    SeedingQuotationTypeValue = Quotation.SeedingQuotationTypeValue,
                    SeedingPaymentTermTypeValue = Quotation.SeedingPaymentTermTypeValue,
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                };
                // Carrying over the stored id ties the new log object to the existing log row for
                // this header instead of describing a second log.
                if (ApprovedDisCountLogExist != null)
                {
                    ApprovedDiscountLog.Id = ApprovedDisCountLogExist.Id;
                }
                Quotation.ApprovedDiscountLog = ApprovedDiscountLog;
                Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails = new List<QuotationApprovedDiscountLogDetails>();

                // Each line adds one log detail that copies its item, pricing, discount and tax
                // fields, and the line's approved percentage is again set to its discount.
                if (Quotation.QuotationDetails != null)
                {
                    foreach (var item in Quotation.QuotationDetails)
                    {
                        var quotationApprovedDiscountLogDetails = new QuotationApprovedDiscountLogDetails
                        {
                            ItemId = item.ItemId,
                            ItemDescription = item.ItemDescription,
                            ProductType = item.ProductType,
                            Price = item.Price,
                            Quantity = item.Quantity,
                            DiscountPercentage = item.DiscountPercentage,
                            CustMaterialReference = item.CustMaterialReference,
                            SeedingOrderTypeValue = item.SeedingOrderTypeValue,
                            LPEuro = item.LPEuro,
                            TotalLineAmount = item.TotalLineAmount,
                            HSNCode = item.HSNCode,
                            UOM = item.UOM,
                            GST = item.GST,
                            CreatedBy = userId,
                            CreatedDate = DateTime.Now,
                        };
                        item.ApprovedPercentage = item.DiscountPercentage;
                        Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails.Add(quotationApprovedDiscountLogDetails);
                    }
                }
            }
            // The header is edited and saved only after all deletions and field settings above, so
            // the stored quotation holds the final values computed here.
            await _quotationHeaderRepository.EditAsync(Quotation);
            await _quotationHeaderRepository.SaveAsync();

            // Kept attachments, those with a nonzero id, are reloaded and take validity type,
            // system name, sub attachment type and modification stamps from the request, each
            // saved separately; entries with id 0 or null are skipped here.
            if (quotationHeaderVM.QuotationAttachmentList != null)
            {
                foreach (var item in quotationHeaderVM.QuotationAttachmentList)
                {
                    if (item.Id != null && item.Id != 0)
                    {
                        var quotationAttachment = _quotationAttachmentRepository.GetById((int)item.Id);
                        quotationAttachment.SeedingValidityTypeValue = item.SeedingValidityTypeValue;
                        quotationAttachment.SystemName = item.SystemName;
                        quotationAttachment.MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId;
                        quotationAttachment.ModifiedBy = userId;
                        quotationAttachment.ModifiedDate = DateTime.Now;
                        await _quotationAttachmentRepository.EditAsync(quotationAttachment);
                        await _quotationAttachmentRepository.SaveAsync();
                    }
                }
            }
            // The returned view model is mapped from the entity built in this method, not reloaded
            // from storage after saving.
            var outputVM = _mapper.Map<QuotationHeader, ViewQuotationHeaderByIdVM>(Quotation);
            return outputVM;
        }
    }
}
