/*
 * Manages login image records through repositories taken from the unit of work: it lists
 * non-deleted images ordered by sequence, loads one image while claiming an edit lock, creates and
 * updates images, and releases the lock. EditingBy acts as a soft lock shared by GetDataById and
 * CancelEditingById: GetDataById claims it for the caller when it is empty, and CancelEditingById
 * clears it only for the user who holds it.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Services.Common;

namespace DriveQuote.Services
{
    public class ConfigureLoginImageService : BaseService<ConfigureLoginImage>, IConfigureLoginImageService
    {
        private readonly IRepository<ConfigureLoginImage> _configureLoginImageRepository;
        private readonly IRepository<User> _userRepository;

        public ConfigureLoginImageService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _configureLoginImageRepository = unitOfWork.GetRepository<ConfigureLoginImage>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<ConfigureLoginImageVM>> GetAllData()
        {
            var dateformatConverter = new DateFormatConverter();
            // Only rows with IsDelete false are returned, sorted by SequenceNo after projection;
            // missing created or modified dates stay null rather than being formatted.
            return _configureLoginImageRepository.Query().Where(w => w.IsDelete == false)
            .Select(x => new ConfigureLoginImageVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                FilePath = x.FilePath,
                SequenceNo = x.SequenceNo,
                CreatedBy = x.CreatedBy,
                ModifiedBy = x.ModifiedBy,
                CreatedDate = x.CreatedDate != null ? dateformatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateformatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).OrderBy(x => x.SequenceNo).ToList();
        }

        public async Task<ConfigureLoginImageByIdVM> GetDataById(int id, int? userId)
        {
            var result = _configureLoginImageRepository.GetById(id);

            // The lock is claimed only when a user id is given and the record exists; an existing
            // claim is never overwritten, so the first user to open the record keeps it.
            if (userId != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userId;
                    _configureLoginImageRepository.Edit(result);
                    _configureLoginImageRepository.Save();
                }
            }
            var logViewModel = _mapper.Map<ConfigureLoginImageByIdVM>(result);
            // Resolves the lock holder's full name, which is null when EditingBy is empty.
            logViewModel.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(logViewModel);
        }

        public async Task Create(CreateConfigureLoginImageVM createConfigureLoginImageVM,int? userid, string FilePath)
        {
            var configureLoginImage = _mapper.Map<ConfigureLoginImage>(createConfigureLoginImageVM);
            // Uses local server time, not UTC.
            configureLoginImage.CreatedDate = DateTime.Now;
            configureLoginImage.CreatedBy = userid;
            configureLoginImage.FilePath = FilePath;
            await _configureLoginImageRepository.AddAsync(configureLoginImage);
            await _configureLoginImageRepository.SaveAsync();
        }
        public async Task Modify(EditConfigureLoginImageVM editConfigureLoginImageVM, int? userId, string FilePath)
        {
            var loginImage = _mapper.Map<ConfigureLoginImage>(editConfigureLoginImageVM);
            loginImage.ModifiedBy = userId;
            loginImage.ModifiedDate = DateTime.Now;
            loginImage.FilePath= FilePath;
            // The stored row supplies the creation audit fields and the order, so a stored
            // SequenceNo of 3 stays 3 whatever the view model carries; with no stored row, the
            // mapped values are kept.
            var exists = await GetById(editConfigureLoginImageVM.Id);
            if (exists != null)
            {
                loginImage.CreatedBy = exists.CreatedBy;
                loginImage.CreatedDate = exists.CreatedDate;
                loginImage.SequenceNo = exists.SequenceNo;
            }

            await _configureLoginImageRepository.EditAsync(loginImage);
            await _configureLoginImageRepository.SaveAsync();
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _configureLoginImageRepository.GetById(id);

            // A different user id leaves the lock in place and saves nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;

                await _configureLoginImageRepository.EditAsync(result);
                await _configureLoginImageRepository.SaveAsync();
            }
        }
    }
}
