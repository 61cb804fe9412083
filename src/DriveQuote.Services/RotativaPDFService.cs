/*
 * Service over amendment type details that gets its unit of work and mapper handling through its
 * base class.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using Entities.Models;
using Services.Common;

namespace DriveQuote.Services
{
    public class RotativaPDFService : BaseService<MasterAmendmentTypeDetail>, IRotativaPDFService
    {
        private readonly IRepository<MasterAmendmentTypeDetail> _masterAmendmentTypeDetailRepository;
        private readonly IRepository<User> _userRepository;

     
        /// <summary>
        /// Both repositories are taken from the same unit of work that is handed to the base class.
        /// </summary>
        public RotativaPDFService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterAmendmentTypeDetailRepository = unitOfWork.GetRepository<MasterAmendmentTypeDetail>();
            _userRepository = unitOfWork.GetRepository<User>();           
        }
    }
}
