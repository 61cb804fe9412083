/*
 * Moves one quotation through an approval or close event and saves the result. A single method
 * decides whether the acting employee can approve on their own, either by designation or by an
 * amount limit. Otherwise it routes the quotation to that employee's configured approver, after
 * passing the approver through the out-of-office lookup. It then writes per-order-type waiting
 * state and approval-history rows and, on a fresh approval, snapshots every detail line into a
 * discount log. The method returns a view model whose IsEventCompleted flag tells the caller
 * whether anything was saved.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public partial class QuotationHeaderService : BaseService<QuotationHeader>, IQuotationHeaderService
    {
        #region Approve Registration
        /// <summary>
        /// Returns IsEventCompleted false without saving when no final designation is configured,
        /// or when the quotation must go to an approver but the employee has none. The event string
        /// is compared trimmed and case-insensitively against ApprovalEvent names, so "approve "
        /// and "Approve" match. Any other event value saves history rows with the computed status
        /// but sets no event-specific fields.
        /// </summary>
        public async Task<ApprovalResponseVM> ApproveQuotation(int id, string seedingApprovalEventValue, int? userId, string remarks)
        {
            var Quotation = _quotationHeaderRepository.GetById(id);
            ApprovalResponseVM approvalResponseVM = new ApprovalResponseVM();

            // The customer name is looked up only for a positive MasterCustomerId, and stays null
            // when no customer row matches.
            if (Quotation.MasterCustomerId > 0)
            {
                approvalResponseVM.CustomerName = _customerRepository.Query().Where(x => x.Id == Quotation.MasterCustomerId).FirstOrDefault()?.Name;
            }
            var quotationDetails = _quotationDetailRepository.GetAll().Where(x => x.QuotationHeaderId == id).ToList();
            var quotationHistory = _quotationHistoryRepository.GetAll().AsNoTracking().Where(x => x.QuotationHeaderId == id).ToList();
            // These order-type strings decide whether the designation and limit rules apply at
            // all; detail lines with neither MainCatalog nor Promotional make the quotation
            // approve directly.
            var orderTypeValues = _quotationDetailRepository.FindAll(x => x.QuotationHeaderId == id).Select(x => x.SeedingOrderTypeValue).ToList();
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            // Pending and the document creator are the defaults: if no rule below marks the
            // quotation Approved or picks an approver, it stays Pending and the creator is the
            // recipient.
            var approvalStatus = ApprovalStatus.Pending.ToString();
            var toEmployee = Quotation.DocumentCreatorId;
            int moduleId = _moduleRepository.FindAll(x => x.Name == "Quotation").FirstOrDefault().Id;
            string customOutput = string.Empty;
            #region registration event
            //0 - create 1 - approve 2- reject 3 - close
            var finalDesignationId = await _configureFinalApprovalService.GetFinalDesignationId(moduleId, Quotation.SeedingQuotationTypeValue);
            if (finalDesignationId != null)
            {
                if (orderTypeValues.Contains(QuotationType.MainCatalog.ToString()) || orderTypeValues.Contains(QuotationType.Promotional.ToString()))
                {
                    var nextApproverDesignationId = 0;
                    // nextApproverDesignationId stays 0 when the employee has no approver, and the
                    // conditions below test the null approver id directly, so that 0 is never
                    // compared alone.
                    if (employee.QuotationApprovalUserId != null)
                    {
                        nextApproverDesignationId = await _commonService.GetDesignationofUser(employee.QuotationApprovalUserId.Value);
                    }
                    if (finalDesignationId == 0)
                    {

                        var isValidLimit = await _configureFinalApprovalService.IsValidApprovalLimit(moduleId, Quotation.SeedingQuotationTypeValue, employee.MasterDesignationId, Quotation.TotalAmount!.Value);
                        // Self-approval requires a passing limit and that the next approver is not
                        // already at the final designation; if they are, the quotation is
                        // forwarded to them even though the limit passed.
                        if (isValidLimit == true && (employee.QuotationApprovalUserId == null || nextApproverDesignationId != finalDesignationId))
                        {

                            approvalStatus = ApprovalStatus.Approved.ToString();

                        }
                        else if (isValidLimit != null)
                        {
                            if (employee.QuotationApprovalUserId == null)
                            {
                                approvalResponseVM.IsEventCompleted = false;
                                return approvalResponseVM;
                            }
                            toEmployee = await _commonService.GetOutOfOfficeUser(employee.QuotationApprovalUserId.Value);
                        }

                    }
                    else if (finalDesignationId == employee.MasterDesignationId && (employee.QuotationApprovalUserId == null || nextApproverDesignationId != finalDesignationId))
                    {
                        approvalStatus = ApprovalStatus.Approved.ToString();
                    }
                    else
                    {
                        if (employee.QuotationApprovalUserId == null)
                        {
                            approvalResponseVM.IsEventCompleted = false;
                            return approvalResponseVM;
                        }
                        toEmployee = await _commonService.GetOutOfOfficeUser(employee.QuotationApprovalUserId.Value);
                    }
                }
                else
                {
                    approvalStatus = ApprovalStatus.Approved.ToString();
                }



                //approve
                if (seedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.Approve.ToString().Trim().ToLower())
                {
                    // PP tracks the MainCatalog lines and SD the Promotional lines; each side
                    // already Approved keeps its status and waiting employee.
                    Quotation.IsSelfApproved = true;
                    if (quotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.MainCatalog.ToString()))
                    {
                        if (Quotation.SeedingApprovalStatusPP != ApprovalStatus.Approved.ToString())
                        {
                            Quotation.SeedingApprovalStatusPP = ApprovalStatus.Pending.ToString();
                            Quotation.WaitingEmployeePP = toEmployee;
                        }

                    }
                    if (quotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.Promotional.ToString()))
                    {
                        if (Quotation.SeedingApprovalStatusSD != ApprovalStatus.Approved.ToString())
                        {
                            Quotation.SeedingApprovalStatusSD = ApprovalStatus.Pending.ToString();
                            Quotation.WaitingEmployeeSD = toEmployee;
                        }
                    }
                    approvalResponseVM.SeedingApprovalEventValue = seedingApprovalEventValue;


                }
                //close
                else if (seedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.Close.ToString().Trim().ToLower())
                {
                    // Closing overrides whatever status the routing computed, so history and the
                    // response report Closed and the custom message replaces the routing message.
                    Quotation.IsClosed = true;
                    Quotation.ClosingRemark = remarks;
                    customOutput = Quotation.QuoteNumber + " is Closed ";
                    approvalResponseVM.SeedingApprovalEventValue = seedingApprovalEventValue;
                    approvalStatus = ApprovalStatus.Closed.ToString();
                }

                // A new list replaces the approval history on the entity, so only the rows added
                // in this call are attached before the edit.
                Quotation.approvalHistory = new List<QuotationApprovalHistory>();
                // A close writes one row under the quotation's own type, while other events write
                // one row per order type present, which can be zero, one or two rows.
                if (approvalStatus == ApprovalStatus.Closed.ToString())
                {
                    QuotationApprovalHistory history = new QuotationApprovalHistory()
                    {
                        FromEmployeeId = employee.Id,
                        ToEmployeeId = toEmployee,
                        SeedingApprovalEventValue = seedingApprovalEventValue,
                        SeedingApprovalStatusValue = approvalStatus,
                        CreatedBy = userId,
                        CreatedDate = DateTime.Now,
                        SeedingQuotationTypeValue = Quotation.SeedingQuotationTypeValue,
                        Remarks = remarks
                    };

                    Quotation.approvalHistory.Add(history);


                }
                else
                {
                    if (quotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.MainCatalog.ToString()))
                    {
                        QuotationApprovalHistory PP = new QuotationApprovalHistory()
                        {
                            FromEmployeeId = employee.Id,
                            ToEmployeeId = toEmployee,
                            SeedingApprovalEventValue = seedingApprovalEventValue,
                            SeedingApprovalStatusValue = approvalStatus,
                            CreatedBy = userId,
                            CreatedDate = DateTime.Now,
                            SeedingQuotationTypeValue = QuotationType.MainCatalog.ToString(),
                            Remarks = remarks
                        };

                        Quotation.approvalHistory.Add(PP);
                    }
                    if (quotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.Promotional.ToString()))
                    {
                        QuotationApprovalHistory SD = new QuotationApprovalHistory()
                        {
                            FromEmployeeId = employee.Id,
                            ToEmployeeId = toEmployee,
                            SeedingApprovalEventValue = seedingApprovalEventValue,
                            SeedingApprovalStatusValue = approvalStatus,
                            CreatedBy = userId,
                            CreatedDate = DateTime.Now,
                            SeedingQuotationTypeValue = QuotationType.Promotional.ToString(),
                            Remarks = remarks
                        };

                        Quotation.approvalHistory.Add(SD);
                    }
                }
                if (approvalStatus == ApprovalStatus.Approved.ToString())
                {
                    // The snapshot is taken only when the quotation's overall status is not
                    // already Approved, so repeating an approval does not overwrite the logged
                    // discounts.
                    if (QuotationHeaderService.getApprovalStatus(Quotation) != ApprovalStatus.Approved.ToString())
                    {
                        var AddQuotationDiscountLog = _quotationApprovedDiscountLogRepository.GetAll().Where(x => x.QuotationHeaderId == id).FirstOrDefault();
                        var ApprovedDisCountLogDetails = AddQuotationDiscountLog != null ? _quotationApprovedDiscountLogDetailsRepository.GetAll().Where(e => e.QuotationApprovedDiscountLogId == AddQuotationDiscountLog.Id).ToList() : null;
                        if (ApprovedDisCountLogDetails != null && ApprovedDisCountLogDetails.Count > 0)
                        {
                            // Old detail rows are removed before new ones are attached, so the log
                            // holds only the lines as they stand at this approval.
                            _quotationApprovedDiscountLogDetailsRepository.DeleteRange(ApprovedDisCountLogDetails);

                        }
                        Quotation.ApprovedDiscountLog = new QuotationApprovedDiscountLog();
                        var ApprovedDiscountLog = new QuotationApprovedDiscountLog()
                        {
                            SeedingQuotationTypeValue = Quotation.SeedingQuotationTypeValue,
                            SeedingPaymentTermTypeValue = Quotation.SeedingPaymentTermTypeValue,
                            CreatedBy = userId,
                            CreatedDate = DateTime.Now,

                        };
                        // Reusing the existing log's Id makes the new object stand for that same
                        // log record rather than a second log for this quotation.
                        if (AddQuotationDiscountLog != null)
                        {
                            ApprovedDiscountLog.Id = AddQuotationDiscountLog.Id;
                        }
                        Quotation.ApprovedDiscountLog = ApprovedDiscountLog;

                        Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails = new List<QuotationApprovedDiscountLogDetails>();
                        if (quotationDetails != null)
                        {
                            foreach (var e in quotationDetails)
                            {
                                // Each snapshot row copies the line's pricing, quantity, discount
                                // and tax fields.
                                var ApprovedDiscountLogDetails = new QuotationApprovedDiscountLogDetails
                                {
                                    ItemId = e.ItemId,
                                    ItemDescription = e.ItemDescription,
                                    ProductType = e.ProductType,
                                    Price = e.Price,
                                    Quantity = e.Quantity,
                                    DiscountPercentage = e.DiscountPercentage,
                                    CustMaterialReference = e.CustMaterialReference,
                                    SeedingOrderTypeValue = e.SeedingOrderTypeValue,
                                    LPEuro = e.LPEuro,
                                    TotalLineAmount = e.TotalLineAmount,
                                    HSNCode = e.HSNCode,
                                    UOM = e.UOM,
                                    GST = e.GST,

                                    CreatedBy = userId,
                                    CreatedDate = DateTime.Now

                                };
                                // The requested discount becomes the approved percentage on the
                                // detail line itself, and that line is attached back to the
                                // quotation below so the change is saved with it.
                                e.ApprovedPercentage = e.DiscountPercentage;
                                Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails.Add(ApprovedDiscountLogDetails);
                            }

                            Quotation.QuotationDetails = quotationDetails;
                        }
                    }
                }


                if (approvalStatus == ApprovalStatus.Approved.ToString())
                {
                    // The expiry counts Validity days from now through the common service, so it
                    // is reset on each approval and never set for Pending or Closed.
                    Quotation.ExpiryDate = await _commonService.AddDaysToDate(DateTime.Now, Quotation.Validity);
                }
                // The header edit carries the attached history, the discount log and the detail
                // changes, and the save that follows is issued through the history repository.
                await _quotationHeaderRepository.EditAsync(Quotation);
                await _quotationHistoryRepository.SaveAsync();
                approvalResponseVM.IsEventCompleted = true;
                approvalResponseVM.DocumentNumber = Quotation.QuoteNumber;
                approvalResponseVM.ToEmployee = _employeeRepository.GetById(toEmployee).Name;
                approvalResponseVM.DocumentCreatorId = Quotation.DocumentCreatorId;
                approvalResponseVM.WaitingEmployeeId = toEmployee;
                // Example: quotation Q-12 forwarded to an employee named Ravi yields "Q-12 will
                // now go to Ravi for next process."; a close uses "Q-12 is Closed " instead.
                approvalResponseVM.Message = customOutput != string.Empty ? customOutput : Quotation.QuoteNumber + " will now go to " + approvalResponseVM.ToEmployee + " for next process.";
                return approvalResponseVM;
            }
            else
            {
                approvalResponseVM.IsEventCompleted = false;
                return approvalResponseVM;
            }

            #endregion
        }
        #endregion
    }
}
