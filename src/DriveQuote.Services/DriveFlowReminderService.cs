/*
 * Stores drive-flow reminders and marks them as sent, using repositories taken from the unit of
 * work that is also passed to the base service. Create maps the view model to an entity, stamps
 * the creator and local time, sets the sent flag to false, then adds and saves.
 * UpdateReminderSentById loads a reminder by id, sets its flag to true and saves.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using System;
using System.Threading.Tasks;
using DriveQuote.Entities;

namespace DriveQuote.Services
{
    public class DriveFlowReminderService : global::Services.Common.BaseService<DriveFlowReminder>, IDriveFlowReminderService
    {
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        private readonly IRepository<DriveQuote.Entities.Models.DriveFlowReminder> _driveFlowReminderRepository;

        public DriveFlowReminderService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
            _driveFlowReminderRepository = unitOfWork.GetRepository<DriveQuote.Entities.Models.DriveFlowReminder>();
        }

        public async Task Create(CreateDriveFlowReminderVM driveFlowReminderVM, int? userid)
        {
            var resModel = _mapper.Map<CreateDriveFlowReminderVM, DriveFlowReminder>(driveFlowReminderVM);
            resModel.CreatedBy = userid;
            resModel.CreatedDate= DateTime.Now;
            // A new reminder starts unsent whatever the view model carried, because this
            // assignment overwrites any value the mapping copied.
            resModel.IsReminderSent = false;
            await _driveFlowReminderRepository.AddAsync(resModel);
            await _driveFlowReminderRepository.SaveAsync();
        }

        public async Task UpdateReminderSentById(int id)
        {
            var flowReminderRecord = _driveFlowReminderRepository.GetById(id);
            // An unknown id is ignored: there is no exception, no edit and no save.
            if (flowReminderRecord != null)
            {
                flowReminderRecord.IsReminderSent = true;
                await _driveFlowReminderRepository.EditAsync(flowReminderRecord);
                await _driveFlowReminderRepository.SaveAsync();
            }
        }
    }
}
