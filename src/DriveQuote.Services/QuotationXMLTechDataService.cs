/*
 * Rebuilds the attribute rows stored for each quotation detail from that detail's XMLTechData
 * text, for the quotation with the given quote number. It looks up the header id and loads that
 * header's details. It then deletes stored rows whose detail no longer belongs to the header, and
 * parses name:value lines for details that have no stored rows yet. All three repositories come
 * from the unit of work given to the constructor.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using Entities.Models;
using Services.Common;

namespace DriveQuote.Services
{
    public class QuotationXMLTechDataService : BaseService<QuotationXMLTechData>, IQuotationXMLTechDataService
    {
        private readonly IRepository<QuotationXMLTechData> _quotationXMLTechDataRepository;
        private readonly IRepository<QuotationHeader> _quotationHeaderRepository;
        private readonly IRepository<QuotationDetail> _quotationDetailRepository;

        public QuotationXMLTechDataService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _quotationXMLTechDataRepository = unitOfWork.GetRepository<QuotationXMLTechData>();
            _quotationHeaderRepository = unitOfWork.GetRepository<QuotationHeader>();
            _quotationDetailRepository = unitOfWork.GetRepository<QuotationDetail>();
        }
        /// <summary>
        /// A detail that already has at least one stored row is left unchanged, so edits to its
        /// text do not refresh its existing attributes.
        /// </summary>
        public async Task addOrModifyTechData(string QuoteNumber, int? userId = null)
        {
            // When several headers share a quote number, the first one the query returns is used.
            int HeaderId = _quotationHeaderRepository.GetAll().Where(x => x.QuoteNumber == QuoteNumber).FirstOrDefault().Id;
            List<QuotationDetail> quotationDetails = _quotationDetailRepository.GetAll().Where(x => x.QuotationHeaderId == HeaderId).ToList();
            if (quotationDetails != null)
            {
                var QuotaionTechData = _quotationXMLTechDataRepository.GetAll();
                //Delete record.
                if (QuotaionTechData != null)
                {
                    var QuotaionDetailsIds = quotationDetails.Select(x => x.Id).ToList();
                    // The header filter limits deletion to this quotation, so attribute rows of
                    // other quotations are never removed here.
                    var QuotaionTechDataDelete = QuotaionTechData.Where(e => !QuotaionDetailsIds.Contains(e.QuotationDetailId) && e.QuotationHeaderId == HeaderId).ToList();
                    _quotationXMLTechDataRepository.DeleteRange(QuotaionTechDataDelete);                    
                }

                foreach (var item in quotationDetails)
                {
                    if (QuotaionTechData.Where(e=>e.QuotationDetailId == item.Id).FirstOrDefault()==null)
                    { 
                        if (item.XMLTechData != null)
                        {
                            // The verbatim string makes the separator the literal four characters
                            // backslash, r, backslash, n, not a carriage return and line feed.
                            string[] requirementData = item.XMLTechData.Split(@"\r\n");
                            for (int j = 0; j <= requirementData.Length - 1; j++)
                            {
                                if (requirementData[j].Trim() != "" && requirementData[j].Contains(':'))
                                {
                                    // A line such as "Power:5kW" gives name "Power" and value
                                    // "5kW". A line with two or more colons, such as "Time:10:30",
                                    // splits into three parts and fails the length check, so it is
                                    // skipped. Neither part is trimmed.
                                    string[] rdData = requirementData[j].Split(':');
                                    for (int jj = 0; jj <= rdData.Length - 1; jj++)
                                    {
                                        if (rdData.Length == 2)
                                        {
                                            var attributeName = rdData[jj];
                                            // Advancing jj here consumes the value, so a two-part
                                            // line runs the loop once and yields exactly one row.
                                            jj = jj + 1;
                                            var attributeValue = rdData[jj];

                                            QuotationXMLTechData quotationXMLTechData = new QuotationXMLTechData();
                                            quotationXMLTechData.AttributeName = attributeName;
                                            quotationXMLTechData.AttributeValue = attributeValue;
                                            quotationXMLTechData.QuotationHeaderId = HeaderId;
                                            quotationXMLTechData.QuotationDetailId = item.Id;
                                            await _quotationXMLTechDataRepository.AddAsync(quotationXMLTechData);
                                            // Each attribute row is written by its own save call.
                                            await _quotationXMLTechDataRepository.SaveAsync();

                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }
    }
}
