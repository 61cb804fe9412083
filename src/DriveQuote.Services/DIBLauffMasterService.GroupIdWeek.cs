/*
 * Builds a space-separated label from a group record's GBRR, ParamMainGroup2 and a week text,
 * where both records are looked up by id among rows not marked deleted.
 */
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using Services.Common;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public partial class DIBLauffMasterService : BaseService<DIBLauffMaster>, IDIBLauffMasterService
    {
        public async Task<string> GetDIBGroupIdWeek(DIBViewDetailsPartListVM dIBViewDetailsPartListVM)
        {
            var groupDIB = _dIBORRepository.FindAll(
                x => x.Id == dIBViewDetailsPartListVM.ParamMainGroup1 && x.IsDelete == false).FirstOrDefault();


            // The week text is DIBES followed directly by DIBESNo, with no separator.
            var week = _dIBRRepository.FindAll(
                x => x.Id == dIBViewDetailsPartListVM.ParamMainGroup3 && x.IsDelete == false).Select(x => x.DIBES + x.DIBESNo).FirstOrDefault();

            // Missing records add nothing but the spaces stay, so a missing group gives " 5 W12".
            var dibGroupID_Week = await Task.FromResult(groupDIB?.GBRR + " " + dIBViewDetailsPartListVM.ParamMainGroup2 + " " + week);

            return dibGroupID_Week;
        }
    }
}
