/*
 * Applies one approval event (Approve, Reject or Revoke) to a quotation for a single quotation
 * type (PP or SD). It decides the resulting approval status and the employee who next holds the
 * document, records the step as a new approval history row, and on final approval snapshots the
 * current line discounts into an approved-discount log. It then writes the per-type status and
 * waiting employee onto the header, saves, and returns a response describing the outcome. Some
 * cases return early with IsEventCompleted false and nothing saved.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using MimeKit;
using Newtonsoft.Json;
using Repository.Common;
using ServiceStack.Text;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
namespace DriveQuote.Services
{
    public partial class QuotationHeaderService : BaseService<QuotationHeader>, IQuotationHeaderService
    {
        /// <summary>
        /// Returns IsEventCompleted false without saving when no final designation is configured,
        /// or when an Approve cannot be completed and the acting employee has no next approver.
        /// Otherwise it persists the change and fills the response with the quote number, the
        /// recipient and a message.
        /// </summary>
        public async Task<ApprovalResponseVM> ChangeStatusInQuotationApprovalProcess(QuotationApprovalHistoryVM approvalHistory, int? userid)
        {
            var Quotation = _quotationHeaderRepository.GetById(approvalHistory.QuotationHeaderId);
            // The customer name is looked up only for a positive customer id, so it stays
            // unchanged on the incoming view model when MasterCustomerId is zero or less.
            if (Quotation.MasterCustomerId > 0)
            {
                approvalHistory.CustomerName = _customerRepository.Query().Where(x => x.Id == Quotation.MasterCustomerId).FirstOrDefault()?.Name;
            }
            List<QuotationDetail> quotationDetails = _quotationDetailRepository.GetAll().Where(x => x.QuotationHeaderId == Quotation.Id).ToList();
            int moduleId = _moduleRepository.FindAll(x => x.Name == "Quotation").FirstOrDefault().Id;
            var fromEmployee = _employeeRepository.Query().Where(x => x.UserId == userid).FirstOrDefault();
            // The defaults are Pending status with the document going back to the creator. They
            // remain in force for an event value that matches none of the branches below, and for
            // an Approve whose limit check returns null.
            var approvalStatus = ApprovalStatus.Pending.ToString();
            var toEmployeeId = Quotation.DocumentCreatorId;
            ApprovalResponseVM response = new ApprovalResponseVM();
            // A null result means no final approval is configured for this module and type. A
            // result of zero selects approval by amount limit, and any other value names the
            // designation that gives final approval.
            var finalDesignationId = await _configureFinalApprovalService.GetFinalDesignationId(moduleId, approvalHistory.SeedingQuotationTypeValue);
            var message = string.Empty;
            if (finalDesignationId != null)
            {
                if (approvalHistory.SeedingApprovalEventValue == ApprovalEvent.Approve.ToString())
                {
                    var fromDesignationId = 0;
                    // fromDesignationId stays 0 unless the acting employee has a configured next
                    // approver, in which case it holds that approver's designation.
                    if (fromEmployee.QuotationApprovalUserId != null)
                    {
                        fromDesignationId = await _commonService.GetDesignationofUser((int)fromEmployee.QuotationApprovalUserId);
                    }
                    if (finalDesignationId == 0)
                    {
                        // The limit check uses the acting employee's own designation and the
                        // quotation total.
                        var validLimit = await _configureFinalApprovalService.IsValidApprovalLimit(moduleId, approvalHistory.SeedingQuotationTypeValue, fromEmployee.MasterDesignationId, (decimal)Quotation.TotalAmount);
                        // Final approval happens when the amount is within the employee's limit
                        // and either there is no next approver or the next approver's designation
                        // differs from finalDesignationId. The document then returns to the
                        // creator marked Approved.
                        if (validLimit != null && (bool)validLimit && (fromEmployee.QuotationApprovalUserId == null || finalDesignationId != fromDesignationId))
                        {
                            approvalStatus = ApprovalStatus.Approved.ToString();
                            response.SeedingApprovalStatusValue = approvalStatus;
                            toEmployeeId = Quotation.DocumentCreatorId;
                            response.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;
                        }
                        else
                        {
                            if (validLimit != null)
                            {
                                // When the amount exceeds the limit and there is no one to forward
                                // to, the event cannot proceed.
                                if (fromEmployee.QuotationApprovalUserId == null)
                                {
                                    response.IsEventCompleted = false;
                                    return response;
                                }
                                else
                                {
                                    // Forwarding targets the next approver, or whoever
                                    // GetOutOfOfficeUser returns for them, and the status stays
                                    // Pending.
                                    toEmployeeId = await _commonService.GetOutOfOfficeUser((int)fromEmployee.QuotationApprovalUserId);
                                    response.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With a named final designation, an employee holding it approves outright
                        // unless their own next approver holds the same designation. For example,
                        // if the final designation is 5, the employee's designation is 5 and there
                        // is no next approver, the quotation is Approved. If the employee's
                        // designation is 3 and the next approver is user 12, it is forwarded via
                        // GetOutOfOfficeUser(12).
                        if (finalDesignationId == fromEmployee.MasterDesignationId && (fromEmployee.QuotationApprovalUserId == null || fromDesignationId != finalDesignationId))
                        {
                            approvalStatus = ApprovalStatus.Approved.ToString();
                            response.SeedingApprovalStatusValue = approvalStatus;
                            toEmployeeId = Quotation.DocumentCreatorId;
                            response.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;
                        }
                        else
                        {
                            if (fromEmployee.QuotationApprovalUserId == null)
                            {
                                response.IsEventCompleted = false;
                                return response;
                            }
                            else
                            {
                                toEmployeeId = await _commonService.GetOutOfOfficeUser((int)fromEmployee.QuotationApprovalUserId);
                                response.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;
                            }
                        }
                    }
                }
                else if (approvalHistory.SeedingApprovalEventValue == ApprovalEvent.Reject.ToString())
                {
                    // A rejection sends the document back to the creator as Pending. It also
                    // returns every distinct employee who has appeared as a recipient in this
                    // quotation's history, so the caller can reach all of them.
                    approvalStatus = ApprovalStatus.Pending.ToString();
                    toEmployeeId = Quotation.DocumentCreatorId;
                    message = $"{Quotation.QuoteNumber} has been rejected.";
                    var toemployeeIdlist = _quotationHistoryRepository.Query().Where(x => x.QuotationHeaderId == Quotation.Id).OrderByDescending(x => x.ToEmployeeId).Select(x => new ToEmployeeIdVM
                    {
                        ToEmployeeId = x.ToEmployeeId
                    }).Distinct().ToList();
                    response.ToEmployeeIdList = toemployeeIdlist;
                    response.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;
                }
                else if (approvalHistory.SeedingApprovalEventValue == ApprovalEvent.Revoke.ToString())
                {
                    // Revoke closes the quotation rather than returning it for rework.
                    approvalStatus = ApprovalStatus.Close.ToString();
                    toEmployeeId = Quotation.DocumentCreatorId;
                    message = $"{Quotation.QuoteNumber} is Closed ";
                    response.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;
                }
            }
            else
            {
                response.IsEventCompleted = false;
                return response;
            }
            // The header's approval history collection is replaced by a list that holds only the
            // new entry for this event.
            Quotation.approvalHistory = new List<QuotationApprovalHistory>();
            var qah = new QuotationApprovalHistory()
            {
                FromEmployeeId = fromEmployee.Id,
                ToEmployeeId = toEmployeeId,
                SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue,
                SeedingApprovalStatusValue = approvalStatus,
                Remarks = approvalHistory.Remarks,
                CreatedBy = userid,
                CreatedDate = DateTime.Now,
                SeedingQuotationTypeValue = approvalHistory.SeedingQuotationTypeValue
            };
            Quotation.approvalHistory.Add(qah);



            if (approvalStatus == ApprovalStatus.Approved.ToString())
            {
                // The snapshot is taken only when this event approves and getApprovalStatus does
                // not already report the quotation as Approved.
                if (getApprovalStatus(Quotation) != ApprovalStatus.Approved.ToString())
                {
                    // At most one discount log is kept per quotation and type. An existing log
                    // keeps its Id and its detail rows are deleted, so the log is rebuilt from the
                    // current lines instead of being duplicated.
                    var ApprovedDisCountLogExist = _quotationApprovedDiscountLogRepository.GetAll().Where(x => x.QuotationHeaderId == approvalHistory.QuotationHeaderId && x.SeedingQuotationTypeValue == approvalHistory.SeedingQuotationTypeValue).FirstOrDefault();
                    List<QuotationApprovedDiscountLogDetails> ApprovedDisCountLogeDetailsList = ApprovedDisCountLogExist != null ? _quotationApprovedDiscountLogDetailsRepository.GetAll().Where(e => e.QuotationApprovedDiscountLogId == ApprovedDisCountLogExist.Id).ToList() : null;
                    if (ApprovedDisCountLogeDetailsList != null && ApprovedDisCountLogeDetailsList.Count > 0)
                    {
                        _quotationApprovedDiscountLogDetailsRepository.DeleteRange(ApprovedDisCountLogeDetailsList);
                    }
                    Quotation.ApprovedDiscountLog = new QuotationApprovedDiscountLog();
                    var ApprovedDiscountLog = new QuotationApprovedDiscountLog()
                    {

                        SeedingQuotationTypeValue = approvalHistory.SeedingQuotationTypeValue,
                        SeedingPaymentTermTypeValue = Quotation.SeedingPaymentTermTypeValue,
                        CreatedBy = userid,
                        CreatedDate = DateTime.Now,
                    };
                    if (ApprovedDisCountLogExist != null)
                    {
                        ApprovedDiscountLog.Id = ApprovedDisCountLogExist.Id;
                    }
                    Quotation.ApprovedDiscountLog = ApprovedDiscountLog;
                    Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails = new List<QuotationApprovedDiscountLogDetails>();
                    if (quotationDetails != null)
                    {
                        // Each current line is copied into a log detail. Its ApprovedPercentage is
                        // set to the discount just approved, and the updated lines are attached to
                        // the header so that they are saved with it.
                        foreach (var item in quotationDetails)
                        {
                            var ApprovedDiscountLogDetails = new QuotationApprovedDiscountLogDetails()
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
                                CreatedBy = userid,
                                CreatedDate = DateTime.Now,
                            };
                            item.ApprovedPercentage = item.DiscountPercentage;
                            Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails.Add(ApprovedDiscountLogDetails);
                        }
                        Quotation.QuotationDetails = quotationDetails;
                    }
                }
            }

            // The status and waiting employee are stored per quotation type. A type other than PP
            // or SD updates neither pair of fields, although the history row is still added.
            if (approvalHistory.SeedingQuotationTypeValue == QuotationType.PP.ToString())
            {
                Quotation.SeedingApprovalStatusPP = approvalStatus;
                Quotation.WaitingEmployeePP = toEmployeeId;
            }

            else if (approvalHistory.SeedingQuotationTypeValue == QuotationType.SD.ToString())
            {
                Quotation.SeedingApprovalStatusSD = approvalStatus;
                Quotation.WaitingEmployeeSD = toEmployeeId;
            }
            if (approvalStatus == ApprovalStatus.Approved.ToString())
            {
                // On approval the expiry date is recalculated from now, adding Validity days
                // through the common service.
                Quotation.ExpiryDate = await _commonService.AddDaysToDate(DateTime.Now, Quotation.Validity);
            }
            // EditAsync marks the header with its attached history, log and lines, and SaveAsync
            // on the history repository then persists the changes.
            await _quotationHeaderRepository.EditAsync(Quotation);
            await _quotationHistoryRepository.SaveAsync();
            response.IsEventCompleted = true;
            response.DocumentNumber = Quotation.QuoteNumber;
            // The recipient's name is read after saving, for use in the response and the default
            // message.
            var toEmployee = _employeeRepository.GetById(toEmployeeId).Name;
            response.ToEmployee = toEmployee;
            response.DocumentCreatorId = Quotation.DocumentCreatorId;
            response.WaitingEmployeeId = toEmployeeId;
            // The reject and revoke messages take precedence. Otherwise the message names the next
            // holder, for example "Q-100 will now go to Ann for next process."
            response.Message = message != string.Empty ? message : $"{Quotation.QuoteNumber} will now go to {toEmployee} for next process.";
            return response;
        }
    }
}
