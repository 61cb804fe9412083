/*
 * Builds new quotation headers from view models and later closes them on final approval.
 * CreateQuotationHeader maps the header, attachments and detail lines into one QuotationHeader,
 * fills in creator and customer contact data, then walks the kit, parts and sublet lines in turn,
 * choosing self-approval, waiting employees and per-type approval history entries. The approval
 * status left by the last of these steps decides whether expiry and approved discounts are set
 * before the entity is saved and mapped back to ViewQuotationHeaderByIdVM. FinalApprovedQuotation
 * loads a saved header, marks it closed and adds a FinalApproved history entry.
 */
using AutoMapper;
using AutoMapper.Configuration;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Microsoft.EntityFrameworkCore;
using MimeKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;
using System.Security.Claims;
using System.IO.Compression;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Services.Common;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Http;

namespace DriveQuote.Services
{
    public partial class QuotationHeaderService : BaseService<QuotationHeader>, IQuotationHeaderService
    {
        /// <summary>
        /// The caller supplies the quote number and user id; the user id must match an employee
        /// record, because that employee's Id is read without a null check and reused as creator,
        /// sender and receiver of every history entry.
        /// </summary>
        public async Task<ViewQuotationHeaderByIdVM> CreateQuotationHeader(CreateQuotationHeaderVM createQuotationHeaderVM, List<QuotationAttachmentVM> quotationAttachmentVM, List<QuotationDetailVM> QuotationDetailVMList, string QuoteNumber, int? userId)
        {
            var quotationRequestEntity = _mapper.Map<CreateQuotationHeaderVM, QuotationHeader>(createQuotationHeaderVM);
            quotationRequestEntity.QuotationAttachments = _mapper.Map<List<QuotationAttachmentVM>, List<QuotationAttachment>>(quotationAttachmentVM);
            quotationRequestEntity.QuotationDetails = _mapper.Map<List<QuotationDetailVM>, List<QuotationDetail>>(QuotationDetailVMList);
            quotationRequestEntity.QuoteNumber = QuoteNumber;
            quotationRequestEntity.CreatedBy = userId;
            quotationRequestEntity.CreatedDate = DateTime.Now;
            // The history list starts empty so that each quotation-type block below can append its
            // own Created entry.
            quotationRequestEntity.approvalHistory = new List<QuotationApprovalHistory>();
            
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            quotationRequestEntity.DocumentCreatorId = employee.Id;

			//Geeting Customer info by customer Contact Id 
			var customerContactInfo = _customerContactInfoRepository.Find(x => x.Id == createQuotationHeaderVM.CustomerContactInformationId);
            // Contact name, email and mobile are copied only when the contact id resolves;
            // otherwise whatever the mapper produced stays on the entity.
            if(customerContactInfo != null)
            {
                quotationRequestEntity.ContactName = customerContactInfo.Name;
                quotationRequestEntity.ContactEmail = customerContactInfo.Email;
                quotationRequestEntity.ContactPhone = customerContactInfo.Mobile;
            }

			//finding module Id for Quotation
			var moduleId = _moduleRepository.FindAll(x => x.Name == "Quotation").FirstOrDefault().Id;

            // This status is shared by all the type blocks and overwritten by each one that runs,
            // so the last block decides the check before saving; for example, Parts with no
            // configuration sets Approved, then a configured Sublet block sets Pending, and the
            // quotation is saved Pending.
            var seedingApprovalStatusValue = ApprovalStatus.Pending.ToString();
            // IsSelfAprovalNeeded returns a nullable bool: null means no configuration, so the
            // quotation is approved at once and the discount log is written; false marks it
            // self-approved but keeps Pending; true changes nothing here.
            var selfApprovalNeeded = await _configureFinalApprovalService.IsSelfAprovalNeeded(moduleId, createQuotationHeaderVM.SeedingQuotationTypeValue);
            if(selfApprovalNeeded != null)
            {
                if(!selfApprovalNeeded.Value)
                {
                    quotationRequestEntity.IsSelfApproved = true;
                }
            }
            else
            {
				quotationRequestEntity.IsSelfApproved = true;
				seedingApprovalStatusValue = ApprovalStatus.Approved.ToString();

                await approvedDiscountLog(quotationRequestEntity, userId);
			}
            

            // Kit lines have no waiting employee or status fields of their own, so their history
            // entry records whatever status the header-level check above produced.
            if (quotationRequestEntity.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.Kit.ToString()))
            {
                quotationRequestEntity.approvalHistory.Add(new QuotationApprovalHistory()
                {
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    FromEmployeeId = employee.Id,
                    ToEmployeeId = employee.Id,
                    SeedingApprovalEventValue = ApprovalEvent.Created.ToString(),
                    SeedingApprovalStatusValue = seedingApprovalStatusValue,
                    SeedingQuotationTypeValue = QuotationType.Kit.ToString(),
                });
            }

            if (quotationRequestEntity.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.Parts.ToString()))
            {
                // Parts lines are checked against the Parts configuration rather than the
                // quotation's own type value, and their result goes into the PP fields.
                var selfAprovalNeeded = await _configureFinalApprovalService.IsSelfAprovalNeeded(moduleId, QuotationType.Parts.ToString());
             
                if (selfAprovalNeeded != null)
                {
                    if (!selfAprovalNeeded.Value)
                    {
                        quotationRequestEntity.IsSelfApproved = true;
                    }

                    //out of office user grt waiting employee id if any
                    var waitingEmp = employee.QuotationApprovalUserId != null ? await _commonService.GetOutOfOfficeUser(employee.QuotationApprovalUserId.Value) : employee.Id;
                    quotationRequestEntity.WaitingEmployeePP = waitingEmp;
                    quotationRequestEntity.SeedingApprovalStatusPP = ApprovalStatus.Pending.ToString();
                    seedingApprovalStatusValue = ApprovalStatus.Pending.ToString();
                }
                else
                {
					// With no Parts configuration the parts are approved on creation, the creator
					// waits on them, and approvedDiscountLog runs again, so one creation can call
					// it up to three times across the header, Parts and Sublet checks.
					quotationRequestEntity.IsSelfApproved = true;
                    quotationRequestEntity.WaitingEmployeePP = employee.Id;
                    quotationRequestEntity.SeedingApprovalStatusPP = ApprovalStatus.Approved.ToString();
                    seedingApprovalStatusValue = ApprovalStatus.Approved.ToString();

					await approvedDiscountLog(quotationRequestEntity, userId);
				}

                quotationRequestEntity.approvalHistory.Add(new QuotationApprovalHistory()
                {
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    FromEmployeeId = employee.Id,
                    ToEmployeeId = employee.Id,
                    SeedingApprovalEventValue = ApprovalEvent.Created.ToString(),
                    SeedingApprovalStatusValue = seedingApprovalStatusValue,
                    SeedingQuotationTypeValue = QuotationType.Parts.ToString(),
				});
            }

            if (quotationRequestEntity.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.Sublet.ToString()))
            {
                // Sublet follows the same rules as Parts but writes the SD waiting employee and
                // status fields.
                var selfAprovalNeeded = await _configureFinalApprovalService.IsSelfAprovalNeeded(moduleId, QuotationType.Sublet.ToString());

                if (selfAprovalNeeded != null)
                {
                    if (!selfAprovalNeeded.Value)
                    {
                        quotationRequestEntity.IsSelfApproved = true;
                    }

                    //out of office user grt waiting employee id if any 
                    var waitingEmp = employee.QuotationApprovalUserId != null ? await _commonService.GetOutOfOfficeUser(employee.QuotationApprovalUserId.Value) : employee.Id;
                    quotationRequestEntity.WaitingEmployeeSD = waitingEmp;
                    quotationRequestEntity.SeedingApprovalStatusSD = ApprovalStatus.Pending.ToString();
                    seedingApprovalStatusValue = ApprovalStatus.Pending.ToString();
                }
                else
                {
					quotationRequestEntity.IsSelfApproved = true;
					quotationRequestEntity.WaitingEmployeeSD = employee.Id;
                    quotationRequestEntity.SeedingApprovalStatusSD = ApprovalStatus.Approved.ToString();
                    seedingApprovalStatusValue = ApprovalStatus.Approved.ToString();

					await approvedDiscountLog(quotationRequestEntity, userId);
				}

                quotationRequestEntity.approvalHistory.Add(new QuotationApprovalHistory()
                {
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    FromEmployeeId = employee.Id,
                    ToEmployeeId = employee.Id,
                    SeedingApprovalEventValue = ApprovalEvent.Created.ToString(),
                    SeedingApprovalStatusValue = seedingApprovalStatusValue,
                    SeedingQuotationTypeValue = QuotationType.Sublet.ToString(),
                });
            }

            // Only a final Approved status sets ExpiryDate, computed from now plus Validity
            // through AddDaysToDate, and copies DiscountPercentage into ApprovedPercentage on
            // every detail line, whatever its type.
            if (seedingApprovalStatusValue == ApprovalStatus.Approved.ToString())
            {
                var validityDatetime = await _commonService.AddDaysToDate(DateTime.Now, quotationRequestEntity.Validity);
                quotationRequestEntity.ExpiryDate = validityDatetime;

                foreach(var quotationDetail in quotationRequestEntity.QuotationDetails)
                {
                    quotationDetail.ApprovedPercentage = quotationDetail.DiscountPercentage;
                }
            }

            

            //saving to db  
            await _quotationHeaderRepository.AddAsync(quotationRequestEntity);

            // Attachments, details and history entries are attached to the header before AddAsync,
            // so they go into this same save.
            await _quotationHeaderRepository.SaveAsync();


            var payload = _mapper.Map<QuotationHeader, ViewQuotationHeaderByIdVM>(quotationRequestEntity);

            return payload;
        }

        /// <summary>
        /// Loads the header by id, sets its IsCopsAssigned and IsClosed flags, records a
        /// FinalApproved event and saves; the id must exist, since the loaded entity is used
        /// without a null check.
        /// </summary>
        public async Task FinalApprovedQuotation(int id)
        {
            //Geting quotationHeader object from DB    
            var quotationHeaderEntity = _quotationHeaderRepository.GetById(id);

            quotationHeaderEntity.IsCopsAssigned = true;
            quotationHeaderEntity.IsClosed = true;

			// The new list holds only the final-approval entry, so nothing from creation is added
			// again here.
			quotationHeaderEntity.approvalHistory = new List<QuotationApprovalHistory>();

			// The entry is attributed to the document creator rather than the caller: CreatedBy is
			// the creator's UserId looked up from the employee table, and
			// SeedingQuotationTypeValue is left unset, unlike the per-type entries written on
			// creation.
			quotationHeaderEntity.approvalHistory.Add(new QuotationApprovalHistory()
			{
				CreatedBy = _employeeRepository.Find(x => x.Id == quotationHeaderEntity.DocumentCreatorId).UserId,
				CreatedDate = DateTime.Now,
				FromEmployeeId = quotationHeaderEntity.DocumentCreatorId,
				ToEmployeeId = quotationHeaderEntity.DocumentCreatorId,
				SeedingApprovalEventValue = ApprovalEvent.Approved.ToString(),
				SeedingApprovalStatusValue = ApprovalStatus.FinalApproved.ToString(),
			});


			//saving to db  
			await _quotationHeaderRepository.EditAsync(quotationHeaderEntity);

            // EditAsync only stages the changes; the flags and the new history entry are stored
            // when SaveAsync runs.
            await _quotationHeaderRepository.SaveAsync();
        }
    }
}
