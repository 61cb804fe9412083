using AutoMapper;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace Services.Common
{
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<MasterRegion, MasterRegionVM>();
            CreateMap<CreateMasterRegionVM, MasterRegion>();
            CreateMap<EditMasterRegionVM, MasterRegion>();

            // Group 2: organisation, customer and terms masters

            // Group 3: service, complaint and document masters
            CreateMap<MasterWarrantyType, MasterWarrantyTypeVM>();
            CreateMap<CreateMasterWarrantyTypeVM, MasterWarrantyType>();
            CreateMap<EditMasterWarrantyTypeVM, MasterWarrantyType>();
            CreateMap<MasterSEWFOCSupply, MasterSEWFOCSupplyVM>();
            CreateMap<CreateMasterSEWFOCSupplyVM, MasterSEWFOCSupply>();
            CreateMap<EditMasterSEWFOCSupplyVM, MasterSEWFOCSupply>();
            CreateMap<CreateMasterFOCReasonVM, MasterFOCReason>();
            CreateMap<EditMasterFOCReasonVM, MasterFOCReason>();
            CreateMap<MasterOAFailure, MasterOAFailureVM>();
            CreateMap<CreateMasterOAFailureVM, MasterOAFailure>();
            CreateMap<EditMasterOAFailureVM, MasterOAFailure>();
            CreateMap<MasterRejection, MasterRejectionVM>();
            CreateMap<CreateMasterRejectionVM, MasterRejection>();
            CreateMap<EditMasterRejectionVM, MasterRejection>();
            CreateMap<MasterUnitDamage, MasterUnitDamageVM>();
            CreateMap<CreateMasterUnitDamageVM, MasterUnitDamage>();
            CreateMap<EditMasterUnitDamageVM, MasterUnitDamage>();
            CreateMap<MasterCostOfDisassembly, MasterCostOfDisassemblyVM>();
            CreateMap<CreateMasterCostOfDisassemblyVM, MasterCostOfDisassembly>();
            CreateMap<EditMasterCostOfDisassemblyVM, MasterCostOfDisassembly>();
            CreateMap<MasterMaterialGroup, MasterMaterialGroupVM>();
            CreateMap<CreateMasterMaterialGroupVM, MasterMaterialGroup>();
            CreateMap<EditMasterMaterialGroupVM, MasterMaterialGroup>();
            CreateMap<MasterMaterialType, MasterMaterialTypeVM>();
            CreateMap<CreateMasterMaterialTypeVM, MasterMaterialType>();
            CreateMap<EditMasterMaterialTypeVM, MasterMaterialType>();
            CreateMap<MasterSparePartList, MasterSparePartListVM>();
            CreateMap<CreateMasterSparePartListVM, MasterSparePartList>();
            CreateMap<EditMasterSparePartListVM, MasterSparePartList>();
            CreateMap<MasterBoxType, MasterBoxTypeVM>();
            CreateMap<CreateMasterBoxTypeVM, MasterBoxType>();
            CreateMap<EditMasterBoxTypeVM, MasterBoxType>();
            CreateMap<MasterBackupType, MasterBackupTypeVM>();
            CreateMap<CreateMasterBackupTypeVM, MasterBackupType>();
            CreateMap<EditMasterBackupTypeVM, MasterBackupType>();
            CreateMap<MasterAttachmentType, MasterAttachmentTypeVM>();
            CreateMap<CreateMasterAttachmentTypeVM, MasterAttachmentType>();
            CreateMap<EditMasterAttachmentTypeVM, MasterAttachmentType>();
            CreateMap<CreateMasterSubAttachmentTypeVM, MasterSubAttachmentType>();
            CreateMap<EditMasterSubAttachmentTypeVM, MasterSubAttachmentType>();
            CreateMap<MasterDocumentType, MasterDocumentTypeVM>();
            CreateMap<CreateMasterDocumentTypeVM, MasterDocumentType>();
            CreateMap<EditMasterDocumentTypeVM, MasterDocumentType>();
            CreateMap<MasterDocumentFinalApprover, MasterDocumentFinalApproverVM>();
            CreateMap<CreateMasterDocumentFinalApproverVM, MasterDocumentFinalApprover>();
            CreateMap<EditMasterDocumentFinalApproverVM, MasterDocumentFinalApprover>();
            CreateMap<MasterAmendmentType, MasterAmendmentTypeVM>();
            CreateMap<CreateMasterAmendmentTypeVM, MasterAmendmentType>();
            CreateMap<EditMasterAmendmentTypeVM, MasterAmendmentType>();
            CreateMap<CreateMasterAmendmentTypeDetailVM, MasterAmendmentTypeDetail>();
            CreateMap<EditMasterAmendmentTypeDetailVM, MasterAmendmentTypeDetail>();
            CreateMap<MasterComplaintType, MasterComplaintTypeVM>();
            CreateMap<CreateMasterComplaintTypeVM, MasterComplaintType>();
            CreateMap<EditMasterComplaintTypeVM, MasterComplaintType>();
            CreateMap<MasterComplaintCodeForCause, MasterComplaintCodeForCauseVM>();
            CreateMap<CreateMasterComplaintCodeForCauseVM, MasterComplaintCodeForCause>();
            CreateMap<EditMasterComplaintCodeForCauseVM, MasterComplaintCodeForCause>();
            CreateMap<MasterComplaintDocumentType, MasterComplaintDocumentTypeVM>();
            CreateMap<CreateMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>();
            CreateMap<EditMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>();
            CreateMap<MasterCodeofNature, MasterCodeofNatureVM>();
            CreateMap<CreateMasterCodeofNatureVM, MasterCodeofNature>();
            CreateMap<EditMasterCodeofNatureVM, MasterCodeofNature>();
            CreateMap<MasterNatureRootCause, MasterNatureRootCauseVM>();
            CreateMap<CreateMasterNatureRootCauseVM, MasterNatureRootCause>();
            CreateMap<EditMasterNatureRootCauseVM, MasterNatureRootCause>();
            CreateMap<MasterMaterialGroup, ViewMasterMaterialGroupVM>()
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.CreatedDate)))
                .ForMember(d => d.ModifiedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.ModifiedDate)));
            CreateMap<MasterSparePartList, ViewMasterSparePartListVM>()
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.CreatedDate)))
                .ForMember(d => d.ModifiedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.ModifiedDate)));
            CreateMap<MasterClosingRemark, MasterClosingRemarkVM>();
            CreateMap<CreateMasterClosingRemarkVM, MasterClosingRemark>();
            CreateMap<EditMasterClosingRemarkVM, MasterClosingRemark>();
            CreateMap<MasterLink, MasterLinkByIdVM>();
            CreateMap<CreateMasterLinkVM, MasterLink>();
            CreateMap<EditMasterLinkVM, MasterLink>();
            CreateMap<EditConfigureEmailTemplateVM, ConfigureEmailTemplate>();
            CreateMap<ConfigureLoginImage, ConfigureLoginImageByIdVM>();
            CreateMap<CreateConfigureLoginImageVM, ConfigureLoginImage>();
            CreateMap<EditConfigureLoginImageVM, ConfigureLoginImage>();
            CreateMap<ConfigureTagContent, ConfigureTagContentVM>();
            CreateMap<ConfigureTagContent, ConfigureTagContentByIdVM>();
            CreateMap<CreateConfigureTagContentVM, ConfigureTagContent>();
            CreateMap<EditConfigureTagContentVM, ConfigureTagContent>();

            // Group 4: look-ups, users and application shell

            // Common

            // Group 5: DIB price and technical data

            // Group 6: quotations

            // Group 7: drive flows

            // Group 8: COPS orders

            // Group 9: complaints and disassembly

            // Group 10: mail, notifications and reports
        }
    }
}
