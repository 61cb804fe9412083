/*
 * Reads module records through a repository taken from the unit of work at construction and maps
 * them to view models. One path returns all modules not flagged deleted, highest Id first. The
 * other path returns a single module looked up by Id.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Contract.Common;
using Entities.ViewModel;

namespace DriveQuote.Services
{
    public class ModuleService : BaseService<Modules>, IModuleService
    {
        private readonly IRepository<Modules> _moduleRepository;
        public ModuleService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _moduleRepository = unitOfWork.GetRepository<Modules>();
        }
        public async Task<List<ModuleVM>> GetAllData()
        {
            var Data = new List<ModuleVM>();
        var Modules = _moduleRepository.FindAll(x => !x.IsDelete).ToList();

            // Sorting runs in memory after mapping, on the view model Id, so modules with Ids 3,
            // 7, 5 come back as 7, 5, 3.
            Data = _mapper.Map<List<ModuleVM>>(Modules)
                  .OrderByDescending( x => x.Id )
                  .ToList();

            return Data;
        }

        public async Task<ModuleByIdVM> GetDataById(int id)
        {
            var data= _moduleRepository.GetById(id);
            var result = _mapper.Map<ModuleByIdVM>(data);
            return result;

        }
    }
}
