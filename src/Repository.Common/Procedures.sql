-- The stored procedures the services call, as PostgreSQL functions of the same names, applied
-- after the tables are created (DriveQuoteDbContext.CreateSchema, through ExecuteSqlRaw, which
-- reads braces as format placeholders: write none here).

-- GetCOPSLoad: the open COPS headers (not closed, not deleted) waiting on an employee, each with
-- IsOwnBranchLoad true when its creator shares a branch with that employee.
CREATE OR REPLACE FUNCTION "GetCOPSLoad"("EmployeeId" integer)
RETURNS SETOF "COPSHeader"
LANGUAGE plpgsql STABLE AS $$
DECLARE
    header "COPSHeader";
BEGIN
    FOR header IN
        SELECT * FROM "COPSHeader" h
        WHERE h."WaitingUserId" = "GetCOPSLoad"."EmployeeId" AND NOT h."IsDelete"
            AND h."SeedingCopsStatusValue" IS DISTINCT FROM 'Closed'
    LOOP
        header."IsOwnBranchLoad" := EXISTS (
            SELECT 1 FROM "MappingEmployeeBranch" creator
            JOIN "MappingEmployeeBranch" waiting ON waiting."MasterBranchId" = creator."MasterBranchId"
            WHERE creator."MasterEmployeeId" = header."FlowCreatorId"
                AND waiting."MasterEmployeeId" = "GetCOPSLoad"."EmployeeId");
        RETURN NEXT header;
    END LOOP;
END
$$;

-- The filters the report functions share. An id list arrives as the services join it ("1, 2, 3");
-- a value list likewise ("Approved, Pending"). An empty or missing filter keeps every row.
CREATE OR REPLACE FUNCTION "IdInList"("Ids" text, "Id" integer) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT coalesce(trim($1), '') = '' OR $2 = ANY (string_to_array($1, ',')::integer[])
$$;

CREATE OR REPLACE FUNCTION "ValueInList"("Values" text, "Value" text) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT coalesce(trim($1), '') = '' OR $2 IN (SELECT trim(v) FROM unnest(string_to_array($1, ',')) v)
$$;

-- A text filter keeps the rows whose value contains it (case ignored).
CREATE OR REPLACE FUNCTION "TextHas"("Value" text, "Search" text) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT coalesce($2, '') = '' OR $1 ILIKE '%' || $2 || '%'
$$;

-- A date span keeps the rows of its days, from and to included.
CREATE OR REPLACE FUNCTION "InDateSpan"("Date" timestamp, "FromDate" timestamp, "ToDate" timestamp) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT ($2 IS NULL OR $1::date >= $2::date) AND ($3 IS NULL OR $1::date <= $3::date)
$$;

-- The report functions below return the rows of their table (not deleted) that every filter given
-- keeps; dates are the day a row was created, CreatedByIds the users who created it, PendingUserIds
-- the employees it waits on. A parameter name is also a column name: plpgsql reads a bare name as
-- the parameter, so columns are always named through their table.

-- GetQuotationReport: the quotations that the filters keep. Branch, region, sales office, industry
-- and customer type are the customer's; PendingUserIds and Status match the PP or the SD approval.
CREATE OR REPLACE FUNCTION "GetQuotationReport"(
    "DocumentNo" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "InquiryDate" timestamp DEFAULT NULL,
    "InquiryNo" text DEFAULT NULL, "BranchIds" text DEFAULT NULL, "RegionIds" text DEFAULT NULL,
    "SalesOfficeIds" text DEFAULT NULL, "IndustryTypeIds" text DEFAULT NULL,
    "CustomerIds" text DEFAULT NULL, "CustomerType" text DEFAULT NULL, "OrderType" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL, "Status" text DEFAULT NULL)
RETURNS SETOF "QuotationHeader"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT q.* FROM "QuotationHeader" q
    LEFT JOIN "MasterCustomer" c ON c."Id" = q."MasterCustomerId"
    LEFT JOIN "MasterSalesOffice" s ON s."Id" = c."MasterSalesOfficeId"
    LEFT JOIN "MasterBranch" b ON b."Id" = s."MasterBranchId"
    LEFT JOIN "SeedingCustomerType" t ON t."Id" = c."CustomerTypeId"
    WHERE NOT q."IsDelete"
        AND "TextHas"(q."QuoteNumber", "DocumentNo")
        AND "InDateSpan"(q."CreatedDate", "FromDate", "ToDate")
        AND "InDateSpan"(q."InquiryDate", "InquiryDate", "InquiryDate")
        AND "TextHas"(q."InquiryNo", "InquiryNo")
        AND "IdInList"("BranchIds", b."Id")
        AND "IdInList"("RegionIds", b."MasterRegionId")
        AND "IdInList"("SalesOfficeIds", s."Id")
        AND "IdInList"("IndustryTypeIds", c."MasterIndustryTypeId")
        AND "IdInList"("CustomerIds", q."MasterCustomerId")
        AND "ValueInList"("CustomerType", t."Value")
        AND "ValueInList"("OrderType", q."SeedingQuotationTypeValue")
        AND "IdInList"("CreatedByIds", q."CreatedBy")
        AND ("IdInList"("PendingUserIds", q."WaitingEmployeePP") OR "IdInList"("PendingUserIds", q."WaitingEmployeeSD"))
        AND ("ValueInList"("Status", q."SeedingApprovalStatusPP") OR "ValueInList"("Status", q."SeedingApprovalStatusSD"))
    ORDER BY q."Id";
END
$$;

-- GetQuotationChartReport: the rows of GetQuotationReport counted by ReportBy (Status, OrderType,
-- Customer, CreatedBy; else the month created), only the group named Reportkey when one is given.
CREATE OR REPLACE FUNCTION "GetQuotationChartReport"(
    "DocumentNo" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "InquiryDate" timestamp DEFAULT NULL,
    "InquiryNo" text DEFAULT NULL, "BranchIds" text DEFAULT NULL, "RegionIds" text DEFAULT NULL,
    "SalesOfficeIds" text DEFAULT NULL, "IndustryTypeIds" text DEFAULT NULL,
    "CustomerIds" text DEFAULT NULL, "CustomerType" text DEFAULT NULL, "OrderType" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL, "Status" text DEFAULT NULL,
    "Reportkey" text DEFAULT NULL, "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Status' THEN coalesce(r."SeedingApprovalStatusPP", r."SeedingApprovalStatusSD")
            WHEN 'OrderType' THEN r."SeedingQuotationTypeValue"
            WHEN 'Customer' THEN (SELECT c."Name" FROM "MasterCustomer" c WHERE c."Id" = r."MasterCustomerId")
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetQuotationReport"("DocumentNo" => "DocumentNo", "FromDate" => "FromDate", "ToDate" => "ToDate",
            "InquiryDate" => "InquiryDate", "InquiryNo" => "InquiryNo", "BranchIds" => "BranchIds",
            "RegionIds" => "RegionIds", "SalesOfficeIds" => "SalesOfficeIds",
            "IndustryTypeIds" => "IndustryTypeIds", "CustomerIds" => "CustomerIds",
            "CustomerType" => "CustomerType", "OrderType" => "OrderType",
            "CreatedByIds" => "CreatedByIds", "PendingUserIds" => "PendingUserIds", "Status" => "Status") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetComplaintReport: the complaints that the filters keep; BranchIds are the branches of the
-- creator's employee.
CREATE OR REPLACE FUNCTION "GetComplaintReport"(
    "ComplaintTypeId" integer DEFAULT NULL, "ComplaintNo" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL, "SoNo" text DEFAULT NULL,
    "Status" text DEFAULT NULL, "PlantIds" text DEFAULT NULL, "BranchIds" text DEFAULT NULL,
    "CustomerName" text DEFAULT NULL, "CreatedByIds" text DEFAULT NULL,
    "PendingUserIds" text DEFAULT NULL, "ComplaintAcceptedStatusValue" text DEFAULT NULL)
RETURNS SETOF "Complaint"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT c.* FROM "Complaint" c
    WHERE NOT c."IsDelete"
        AND ("ComplaintTypeId" IS NULL OR c."MasterComplaintTypeId" = "ComplaintTypeId")
        AND "TextHas"(c."DocumentNo", "ComplaintNo")
        AND "InDateSpan"(c."CreatedDate", "FromDate", "ToDate")
        AND "TextHas"(c."SoNo", "SoNo")
        AND "ValueInList"("Status", c."ComplaintStatusValue")
        AND "IdInList"("PlantIds", c."MasterPlantId")
        AND (coalesce(trim("BranchIds"), '') = '' OR EXISTS (SELECT 1 FROM "MasterEmployee" e
            JOIN "MappingEmployeeBranch" m ON m."MasterEmployeeId" = e."Id"
            WHERE e."UserId" = c."CreatedBy" AND "IdInList"("BranchIds", m."MasterBranchId")))
        AND "TextHas"(c."CustomerName", "CustomerName")
        AND "IdInList"("CreatedByIds", c."CreatedBy")
        AND "IdInList"("PendingUserIds", c."WaitingEmployeeId")
        AND "ValueInList"("ComplaintAcceptedStatusValue", c."ComplaintAcceptedStatusValue")
    ORDER BY c."Id";
END
$$;

-- GetComplaintChartReport: the rows of GetComplaintReport counted by ReportBy (Status,
-- ComplaintType, Plant, CreatedBy, PendingUser; else the month created), only the group named
-- Reportkey when one is given.
CREATE OR REPLACE FUNCTION "GetComplaintChartReport"(
    "ComplaintTypeId" integer DEFAULT NULL, "ComplaintNo" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL, "SoNo" text DEFAULT NULL,
    "Status" text DEFAULT NULL, "PlantIds" text DEFAULT NULL, "BranchIds" text DEFAULT NULL,
    "CustomerName" text DEFAULT NULL, "CreatedByIds" text DEFAULT NULL,
    "PendingUserIds" text DEFAULT NULL, "ComplaintAcceptedStatusValue" text DEFAULT NULL,
    "Reportkey" text DEFAULT NULL, "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Status' THEN r."ComplaintStatusValue"
            WHEN 'ComplaintType' THEN (SELECT x."Type" FROM "MasterComplaintType" x WHERE x."Id" = r."MasterComplaintTypeId")
            WHEN 'Plant' THEN r."MasterPlantId"::text
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            WHEN 'PendingUser' THEN (SELECT e."Name" FROM "MasterEmployee" e WHERE e."Id" = r."WaitingEmployeeId")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetComplaintReport"("ComplaintTypeId" => "ComplaintTypeId", "ComplaintNo" => "ComplaintNo",
            "FromDate" => "FromDate", "ToDate" => "ToDate", "SoNo" => "SoNo", "Status" => "Status",
            "PlantIds" => "PlantIds", "BranchIds" => "BranchIds", "CustomerName" => "CustomerName",
            "CreatedByIds" => "CreatedByIds", "PendingUserIds" => "PendingUserIds",
            "ComplaintAcceptedStatusValue" => "ComplaintAcceptedStatusValue") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetAmendmentReport: the amendments that the filters keep; branch and region are the sales
-- office's.
CREATE OR REPLACE FUNCTION "GetAmendmentReport"(
    "DocumentNo" text DEFAULT NULL, "OANo" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "CustomerIds" text DEFAULT NULL, "BranchIds" text DEFAULT NULL,
    "SalesOfficeIds" text DEFAULT NULL, "BackTypeIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "RegionIds" text DEFAULT NULL)
RETURNS SETOF "AmendmentHeader"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT a.* FROM "AmendmentHeader" a
    LEFT JOIN "MasterSalesOffice" s ON s."Id" = a."MasterSalesOfficeId"
    LEFT JOIN "MasterBranch" b ON b."Id" = s."MasterBranchId"
    WHERE NOT a."IsDelete"
        AND "TextHas"(a."DocumentNo", "DocumentNo")
        AND "TextHas"(a."OANo", "OANo")
        AND "InDateSpan"(a."CreatedDate", "FromDate", "ToDate")
        AND "IdInList"("CustomerIds", a."MasterCustomerId")
        AND "IdInList"("BranchIds", b."Id")
        AND "IdInList"("SalesOfficeIds", a."MasterSalesOfficeId")
        AND "IdInList"("BackTypeIds", a."MasterBackupTypeId")
        AND "IdInList"("CreatedByIds", a."CreatedBy")
        AND "IdInList"("RegionIds", b."MasterRegionId")
    ORDER BY a."Id";
END
$$;

-- GetAmendmentChartReport: the rows of GetAmendmentReport counted by ReportBy (Customer, Branch,
-- SalesOffice, BackType, CreatedBy; else the month created), only the group named Reportkey when
-- one is given.
CREATE OR REPLACE FUNCTION "GetAmendmentChartReport"(
    "DocumentNo" text DEFAULT NULL, "OANo" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "CustomerIds" text DEFAULT NULL, "BranchIds" text DEFAULT NULL,
    "SalesOfficeIds" text DEFAULT NULL, "BackTypeIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "RegionIds" text DEFAULT NULL, "Reportkey" text DEFAULT NULL,
    "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Customer' THEN (SELECT c."Name" FROM "MasterCustomer" c WHERE c."Id" = r."MasterCustomerId")
            WHEN 'Branch' THEN (SELECT b."Name" FROM "MasterSalesOffice" s JOIN "MasterBranch" b ON b."Id" = s."MasterBranchId"
                WHERE s."Id" = r."MasterSalesOfficeId")
            WHEN 'SalesOffice' THEN (SELECT s."Name" FROM "MasterSalesOffice" s WHERE s."Id" = r."MasterSalesOfficeId")
            WHEN 'BackType' THEN (SELECT x."Type" FROM "MasterBackupType" x WHERE x."Id" = r."MasterBackupTypeId")
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetAmendmentReport"("DocumentNo" => "DocumentNo", "OANo" => "OANo", "FromDate" => "FromDate",
            "ToDate" => "ToDate", "CustomerIds" => "CustomerIds", "BranchIds" => "BranchIds",
            "SalesOfficeIds" => "SalesOfficeIds", "BackTypeIds" => "BackTypeIds",
            "CreatedByIds" => "CreatedByIds", "RegionIds" => "RegionIds") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetDisassemblyReport: the disassemblies that the filters keep; RejectionIds are reasons of
-- rejection, CostDebitIds the companies debited, OrderType a list of order type values.
CREATE OR REPLACE FUNCTION "GetDisassemblyReport"(
    "DocumentNo" text DEFAULT NULL, "OANo" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "SeedingDisassemblyCategoryValue" text DEFAULT NULL,
    "CustomerIds" text DEFAULT NULL, "RejectionIds" text DEFAULT NULL,
    "CostDebitIds" text DEFAULT NULL, "OrderType" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL)
RETURNS SETOF "DisassemblyHeader"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT d.* FROM "DisassemblyHeader" d
    WHERE NOT d."IsDelete"
        AND "TextHas"(d."DocumentNo", "DocumentNo")
        AND "TextHas"(d."OANo", "OANo")
        AND "InDateSpan"(d."CreatedDate", "FromDate", "ToDate")
        AND "ValueInList"("SeedingDisassemblyCategoryValue", d."SeedingDisassemblyCategoryValue")
        AND "IdInList"("CustomerIds", d."MasterCustomerId")
        AND "IdInList"("RejectionIds", d."MasterReasonOfRejectionTypeId")
        AND "IdInList"("CostDebitIds", d."MasterOrderCompanyId")
        AND "ValueInList"("OrderType", d."SeedingOrderTypeValue")
        AND "IdInList"("CreatedByIds", d."CreatedBy")
        AND "IdInList"("PendingUserIds", d."WaitingEmployeeId")
    ORDER BY d."Id";
END
$$;

-- GetDisassemblyChartReport: the rows of GetDisassemblyReport counted by ReportBy (Status,
-- Category, OrderType, Customer, CreatedBy, PendingUser; else the month created), only the group
-- named Reportkey when one is given.
CREATE OR REPLACE FUNCTION "GetDisassemblyChartReport"(
    "DocumentNo" text DEFAULT NULL, "OANo" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "SeedingDisassemblyCategoryValue" text DEFAULT NULL,
    "CustomerIds" text DEFAULT NULL, "RejectionIds" text DEFAULT NULL,
    "CostDebitIds" text DEFAULT NULL, "OrderType" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL,
    "Reportkey" text DEFAULT NULL, "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Status' THEN r."SeedingApprovalStatusValue"
            WHEN 'Category' THEN r."SeedingDisassemblyCategoryValue"
            WHEN 'OrderType' THEN r."SeedingOrderTypeValue"
            WHEN 'Customer' THEN (SELECT c."Name" FROM "MasterCustomer" c WHERE c."Id" = r."MasterCustomerId")
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            WHEN 'PendingUser' THEN (SELECT e."Name" FROM "MasterEmployee" e WHERE e."Id" = r."WaitingEmployeeId")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetDisassemblyReport"("DocumentNo" => "DocumentNo", "OANo" => "OANo", "FromDate" => "FromDate",
            "ToDate" => "ToDate", "SeedingDisassemblyCategoryValue" => "SeedingDisassemblyCategoryValue",
            "CustomerIds" => "CustomerIds", "RejectionIds" => "RejectionIds",
            "CostDebitIds" => "CostDebitIds", "OrderType" => "OrderType",
            "CreatedByIds" => "CreatedByIds", "PendingUserIds" => "PendingUserIds") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetCustomerMasterReport: the customers that the filters keep; SapNo is the customer code, branch
-- and region are the sales office's, Status a list of approval statuses.
CREATE OR REPLACE FUNCTION "GetCustomerMasterReport"(
    "CustomerName" text DEFAULT NULL, "SapNo" text DEFAULT NULL, "MasterType" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL, "PlantIds" text DEFAULT NULL,
    "BranchIds" text DEFAULT NULL, "SalesOfficeIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL,
    "RegionIds" text DEFAULT NULL, "Status" text DEFAULT NULL)
RETURNS SETOF "MasterCustomer"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT c.* FROM "MasterCustomer" c
    LEFT JOIN "MasterSalesOffice" s ON s."Id" = c."MasterSalesOfficeId"
    LEFT JOIN "MasterBranch" b ON b."Id" = s."MasterBranchId"
    WHERE NOT c."IsDelete"
        AND "TextHas"(c."Name", "CustomerName")
        AND "TextHas"(c."CustomerCode", "SapNo")
        AND "ValueInList"("MasterType", c."SeedingMasterTypeValue")
        AND "InDateSpan"(c."CreatedDate", "FromDate", "ToDate")
        AND "IdInList"("PlantIds", c."MasterPlantId")
        AND "IdInList"("BranchIds", b."Id")
        AND "IdInList"("SalesOfficeIds", c."MasterSalesOfficeId")
        AND "IdInList"("CreatedByIds", c."CreatedBy")
        AND "IdInList"("PendingUserIds", c."WaitingEmployeeId")
        AND "IdInList"("RegionIds", b."MasterRegionId")
        AND "ValueInList"("Status", c."SeedingApprovalStatusValue")
    ORDER BY c."Id";
END
$$;

-- GetCustomerMasterChartReport: the rows of GetCustomerMasterReport counted by ReportBy (Status,
-- MasterType, SalesOffice, Branch, CreatedBy; else the month created), only the group named
-- Reportkey when one is given.
CREATE OR REPLACE FUNCTION "GetCustomerMasterChartReport"(
    "CustomerName" text DEFAULT NULL, "SapNo" text DEFAULT NULL, "MasterType" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL, "PlantIds" text DEFAULT NULL,
    "BranchIds" text DEFAULT NULL, "SalesOfficeIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL,
    "RegionIds" text DEFAULT NULL, "Status" text DEFAULT NULL, "Reportkey" text DEFAULT NULL,
    "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Status' THEN r."SeedingApprovalStatusValue"
            WHEN 'MasterType' THEN r."SeedingMasterTypeValue"
            WHEN 'SalesOffice' THEN (SELECT s."Name" FROM "MasterSalesOffice" s WHERE s."Id" = r."MasterSalesOfficeId")
            WHEN 'Branch' THEN (SELECT b."Name" FROM "MasterSalesOffice" s JOIN "MasterBranch" b ON b."Id" = s."MasterBranchId"
                WHERE s."Id" = r."MasterSalesOfficeId")
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetCustomerMasterReport"("CustomerName" => "CustomerName", "SapNo" => "SapNo", "MasterType" => "MasterType",
            "FromDate" => "FromDate", "ToDate" => "ToDate", "PlantIds" => "PlantIds",
            "BranchIds" => "BranchIds", "SalesOfficeIds" => "SalesOfficeIds",
            "CreatedByIds" => "CreatedByIds", "PendingUserIds" => "PendingUserIds",
            "RegionIds" => "RegionIds", "Status" => "Status") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetFOCReport: the free-of-charge supplies that the filters keep.
CREATE OR REPLACE FUNCTION "GetFOCReport"(
    "DocumentNo" text DEFAULT NULL, "InvoiceNo" text DEFAULT NULL, "OEFTypeValue" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL,
    "CustomerIds" text DEFAULT NULL, "ShippingCustomerIds" text DEFAULT NULL,
    "DeliveryTermIds" text DEFAULT NULL, "FreightTermIds" text DEFAULT NULL,
    "TransporterTermIds" text DEFAULT NULL, "CreatedByIds" text DEFAULT NULL,
    "PendingUserIds" text DEFAULT NULL, "DepartmentIds" text DEFAULT NULL)
RETURNS SETOF "FOCHeader"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT f.* FROM "FOCHeader" f
    WHERE NOT f."IsDelete"
        AND "TextHas"(f."DocumentNo", "DocumentNo")
        AND "TextHas"(f."InvoiceNo", "InvoiceNo")
        AND "ValueInList"("OEFTypeValue", f."SeedingOEFTypeValue")
        AND "InDateSpan"(f."CreatedDate", "FromDate", "ToDate")
        AND "IdInList"("CustomerIds", f."MasterCustomerId")
        AND "IdInList"("ShippingCustomerIds", f."ShippingCustomerId")
        AND "IdInList"("DeliveryTermIds", f."MasterDeliveryTermId")
        AND "IdInList"("FreightTermIds", f."MasterFreightTermId")
        AND "IdInList"("TransporterTermIds", f."MasterTransporterTermId")
        AND "IdInList"("CreatedByIds", f."CreatedBy")
        AND "IdInList"("PendingUserIds", f."WaitingEmployeeId")
        AND "IdInList"("DepartmentIds", f."MasterDepartmentId")
    ORDER BY f."Id";
END
$$;

-- GetFOCChartReport: the rows of GetFOCReport counted by ReportBy (Status, OEFType, Customer,
-- Department, CreatedBy; else the month created), only the group named Reportkey when one is given.
CREATE OR REPLACE FUNCTION "GetFOCChartReport"(
    "DocumentNo" text DEFAULT NULL, "InvoiceNo" text DEFAULT NULL, "OEFTypeValue" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL,
    "CustomerIds" text DEFAULT NULL, "ShippingCustomerIds" text DEFAULT NULL,
    "DeliveryTermIds" text DEFAULT NULL, "FreightTermIds" text DEFAULT NULL,
    "TransporterTermIds" text DEFAULT NULL, "CreatedByIds" text DEFAULT NULL,
    "PendingUserIds" text DEFAULT NULL, "DepartmentIds" text DEFAULT NULL,
    "Reportkey" text DEFAULT NULL, "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Status' THEN r."SeedingApprovalStatusValue"
            WHEN 'OEFType' THEN r."SeedingOEFTypeValue"
            WHEN 'Customer' THEN (SELECT c."Name" FROM "MasterCustomer" c WHERE c."Id" = r."MasterCustomerId")
            WHEN 'Department' THEN (SELECT x."Name" FROM "MasterDepartment" x WHERE x."Id" = r."MasterDepartmentId")
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetFOCReport"("DocumentNo" => "DocumentNo", "InvoiceNo" => "InvoiceNo", "OEFTypeValue" => "OEFTypeValue",
            "FromDate" => "FromDate", "ToDate" => "ToDate", "CustomerIds" => "CustomerIds",
            "ShippingCustomerIds" => "ShippingCustomerIds", "DeliveryTermIds" => "DeliveryTermIds",
            "FreightTermIds" => "FreightTermIds", "TransporterTermIds" => "TransporterTermIds",
            "CreatedByIds" => "CreatedByIds", "PendingUserIds" => "PendingUserIds",
            "DepartmentIds" => "DepartmentIds") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetCopsReport: the COPS orders that the filters keep; OrderNumber is one of their order numbers.
CREATE OR REPLACE FUNCTION "GetCopsReport"(
    "DocumentNo" text DEFAULT NULL, "CopsStatusValue" text DEFAULT NULL,
    "OrderNumber" text DEFAULT NULL, "Subject" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "MasterPriorityIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL)
RETURNS SETOF "COPSHeader"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT h.* FROM "COPSHeader" h
    WHERE NOT h."IsDelete"
        AND "TextHas"(h."DocumentNo", "DocumentNo")
        AND "ValueInList"("CopsStatusValue", h."SeedingCopsStatusValue")
        AND (coalesce("OrderNumber", '') = '' OR EXISTS (SELECT 1 FROM "COPSOrderNumber" o
            WHERE o."COPSHeaderId" = h."Id" AND NOT o."IsDelete" AND "TextHas"(o."OrderNumber", "OrderNumber")))
        AND "TextHas"(h."Subject", "Subject")
        AND "InDateSpan"(h."CreatedDate", "FromDate", "ToDate")
        AND "IdInList"("MasterPriorityIds", h."MasterPriorityId")
        AND "IdInList"("CreatedByIds", h."CreatedBy")
        AND "IdInList"("PendingUserIds", h."WaitingUserId")
    ORDER BY h."Id";
END
$$;

-- GetCopsChartReport: the rows of GetCopsReport counted by ReportBy (Status, Priority, CreatedBy,
-- PendingUser; else the month created), only the group named Reportkey when one is given.
CREATE OR REPLACE FUNCTION "GetCopsChartReport"(
    "DocumentNo" text DEFAULT NULL, "CopsStatusValue" text DEFAULT NULL,
    "OrderNumber" text DEFAULT NULL, "Subject" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "MasterPriorityIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL,
    "Reportkey" text DEFAULT NULL, "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Status' THEN r."SeedingCopsStatusValue"
            WHEN 'Priority' THEN (SELECT x."Name" FROM "MasterPriority" x WHERE x."Id" = r."MasterPriorityId")
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            WHEN 'PendingUser' THEN (SELECT e."Name" FROM "MasterEmployee" e WHERE e."Id" = r."WaitingUserId")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetCopsReport"("DocumentNo" => "DocumentNo", "CopsStatusValue" => "CopsStatusValue",
            "OrderNumber" => "OrderNumber", "Subject" => "Subject", "FromDate" => "FromDate",
            "ToDate" => "ToDate", "MasterPriorityIds" => "MasterPriorityIds",
            "CreatedByIds" => "CreatedByIds", "PendingUserIds" => "PendingUserIds") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetDriveFlowReport: the drive flows that the filters keep; Subject is their description,
-- OrderNumber their SO and PO numbers, region the branch's.
CREATE OR REPLACE FUNCTION "GetDriveFlowReport"(
    "DocumentNo" text DEFAULT NULL, "Subject" text DEFAULT NULL, "OrderNumber" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL,
    "MasterStatusId" integer DEFAULT NULL, "BranchIds" text DEFAULT NULL,
    "DepartmentIds" text DEFAULT NULL, "SubDepartmentIds" text DEFAULT NULL,
    "OAFailureTypeIds" text DEFAULT NULL, "PriorityIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL,
    "RegionIds" text DEFAULT NULL)
RETURNS SETOF "DriveFlowHeader"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT f.* FROM "DriveFlowHeader" f
    LEFT JOIN "MasterBranch" b ON b."Id" = f."MasterBranchId"
    WHERE NOT f."IsDelete"
        AND "TextHas"(f."DocumentNo", "DocumentNo")
        AND "TextHas"(f."Description", "Subject")
        AND "TextHas"(f."SOAndPO", "OrderNumber")
        AND "InDateSpan"(f."CreatedDate", "FromDate", "ToDate")
        AND ("MasterStatusId" IS NULL OR f."MasterStatusId" = "MasterStatusId")
        AND "IdInList"("BranchIds", f."MasterBranchId")
        AND "IdInList"("DepartmentIds", f."DepartmentId")
        AND "IdInList"("SubDepartmentIds", f."MasterSubDepartmentId")
        AND "IdInList"("OAFailureTypeIds", f."MasterOAFailureId")
        AND "IdInList"("PriorityIds", f."MasterPriorityId")
        AND "IdInList"("CreatedByIds", f."CreatedBy")
        AND "IdInList"("PendingUserIds", f."WaitingUserId")
        AND "IdInList"("RegionIds", b."MasterRegionId")
    ORDER BY f."Id";
END
$$;

-- GetDriveFlowChartReport: the rows of GetDriveFlowReport counted by ReportBy (Status, Branch,
-- Department, Priority, CreatedBy, PendingUser; else the month created), only the group named
-- Reportkey when one is given.
CREATE OR REPLACE FUNCTION "GetDriveFlowChartReport"(
    "DocumentNo" text DEFAULT NULL, "Subject" text DEFAULT NULL, "OrderNumber" text DEFAULT NULL,
    "FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL,
    "MasterStatusId" integer DEFAULT NULL, "BranchIds" text DEFAULT NULL,
    "DepartmentIds" text DEFAULT NULL, "SubDepartmentIds" text DEFAULT NULL,
    "OAFailureTypeIds" text DEFAULT NULL, "PriorityIds" text DEFAULT NULL,
    "CreatedByIds" text DEFAULT NULL, "PendingUserIds" text DEFAULT NULL,
    "RegionIds" text DEFAULT NULL, "Reportkey" text DEFAULT NULL, "ReportBy" text DEFAULT NULL)
RETURNS TABLE("ReportKey" text, "Count" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT g.k, count(*)::integer FROM (
        SELECT CASE "ReportBy"
            WHEN 'Status' THEN (SELECT x."Name" FROM "MasterStatus" x WHERE x."Id" = r."MasterStatusId")
            WHEN 'Branch' THEN (SELECT x."Name" FROM "MasterBranch" x WHERE x."Id" = r."MasterBranchId")
            WHEN 'Department' THEN (SELECT x."Name" FROM "MasterDepartment" x WHERE x."Id" = r."DepartmentId")
            WHEN 'Priority' THEN (SELECT x."Name" FROM "MasterPriority" x WHERE x."Id" = r."MasterPriorityId")
            WHEN 'CreatedBy' THEN (SELECT u."UserName" FROM "User" u WHERE u."Id" = r."CreatedBy")
            WHEN 'PendingUser' THEN (SELECT e."Name" FROM "MasterEmployee" e WHERE e."Id" = r."WaitingUserId")
            ELSE to_char(r."CreatedDate", 'YYYY-MM') END AS k
        FROM "GetDriveFlowReport"("DocumentNo" => "DocumentNo", "Subject" => "Subject", "OrderNumber" => "OrderNumber",
            "FromDate" => "FromDate", "ToDate" => "ToDate", "MasterStatusId" => "MasterStatusId",
            "BranchIds" => "BranchIds", "DepartmentIds" => "DepartmentIds",
            "SubDepartmentIds" => "SubDepartmentIds", "OAFailureTypeIds" => "OAFailureTypeIds",
            "PriorityIds" => "PriorityIds", "CreatedByIds" => "CreatedByIds",
            "PendingUserIds" => "PendingUserIds", "RegionIds" => "RegionIds") r) g
    WHERE coalesce("Reportkey", '') = '' OR g.k = "Reportkey"
    GROUP BY g.k ORDER BY g.k;
END
$$;

-- GetCOPSDashboard: for each employee that COPS orders created in the span wait on (among
-- MasterEmployeeIds, and in one of MasterBranchIds, when given), how many are opened, pending and
-- closed, and in all.
CREATE OR REPLACE FUNCTION "GetCOPSDashboard"("FromDate" timestamp DEFAULT NULL, "ToDate" timestamp DEFAULT NULL,
    "MasterEmployeeIds" text DEFAULT NULL, "MasterBranchIds" text DEFAULT NULL)
RETURNS TABLE("MasterEmployeeId" integer, "EmployeeName" text, "Opened" integer, "Pending" integer,
    "Closed" integer, "Total" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT e."Id", e."Name",
        (count(*) FILTER (WHERE h."SeedingCopsStatusValue" = 'Opened'))::integer,
        (count(*) FILTER (WHERE h."SeedingCopsStatusValue" = 'Pending'))::integer,
        (count(*) FILTER (WHERE h."SeedingCopsStatusValue" = 'Closed'))::integer,
        count(*)::integer
    FROM "COPSHeader" h
    JOIN "MasterEmployee" e ON e."Id" = h."WaitingUserId"
    WHERE NOT h."IsDelete" AND "InDateSpan"(h."CreatedDate", "FromDate", "ToDate")
        AND "IdInList"("MasterEmployeeIds", e."Id")
        AND (coalesce(trim("MasterBranchIds"), '') = '' OR EXISTS (SELECT 1 FROM "MappingEmployeeBranch" m
            WHERE m."MasterEmployeeId" = e."Id" AND "IdInList"("MasterBranchIds", m."MasterBranchId")))
    GROUP BY e."Id", e."Name"
    ORDER BY e."Name", e."Id";
END
$$;

-- GetMyWorkingReport: the drive flows (not deleted) that the employee of the signed-in user took a
-- step in, sending or receiving, kept by the filters (OrderNumber is their SO and PO numbers,
-- Subject their description; department, sub-department and branch are the flow's).
CREATE OR REPLACE FUNCTION "GetMyWorkingReport"("DocumentNo" text DEFAULT NULL, "LoginUserId" integer DEFAULT NULL,
    "OrderNumber" text DEFAULT NULL, "Subject" text DEFAULT NULL, "FromDate" timestamp DEFAULT NULL,
    "ToDate" timestamp DEFAULT NULL, "DepartmentId" integer DEFAULT NULL, "SubDepartmentId" integer DEFAULT NULL,
    "BranchId" integer DEFAULT NULL)
RETURNS SETOF "DriveFlowHeader"
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY
    SELECT f.* FROM "DriveFlowHeader" f
    WHERE NOT f."IsDelete"
        AND EXISTS (SELECT 1 FROM "DriveFlowDetail" d
            JOIN "MasterEmployee" e ON e."Id" = d."FromEmployeeId" OR e."Id" = d."ToEmployeeId"
            WHERE d."DriveFlowHeaderId" = f."Id" AND e."UserId" = "LoginUserId")
        AND "TextHas"(f."DocumentNo", "DocumentNo")
        AND "TextHas"(f."SOAndPO", "OrderNumber")
        AND "TextHas"(f."Description", "Subject")
        AND "InDateSpan"(f."CreatedDate", "FromDate", "ToDate")
        AND ("DepartmentId" IS NULL OR f."DepartmentId" = "DepartmentId")
        AND ("SubDepartmentId" IS NULL OR f."MasterSubDepartmentId" = "SubDepartmentId")
        AND ("BranchId" IS NULL OR f."MasterBranchId" = "BranchId")
    ORDER BY f."Id";
END
$$;

-- GetNotificationCount: the items (not deleted) waiting on an employee, by module. Quotations and
-- disassemblies as their pending approval lists take them (submitted, not approved, not closed);
-- customers and FOC supplies not approved or closed; complaints and COPS orders not closed; drive
-- flows not closed (status 2 is the closed one).
CREATE OR REPLACE FUNCTION "GetNotificationCount"("EmployeeId" integer DEFAULT NULL)
RETURNS TABLE("QuotationCount" integer, "CustomerCount" integer, "DisassemblyCount" integer, "FOCCount" integer,
    "ComplaintCount" integer, "COPSCount" integer, "DriveFlowCount" integer)
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
BEGIN
    RETURN QUERY SELECT
        (SELECT count(*) FROM "QuotationHeader" q
            WHERE NOT q."IsDelete" AND q."IsActive" AND q."IsSelfApproved" AND NOT q."IsClosed"
                AND (q."WaitingEmployeePP" = "EmployeeId" AND q."SeedingApprovalStatusPP" IS DISTINCT FROM 'Approved'
                    AND EXISTS (SELECT 1 FROM "QuotationDetail" x
                        WHERE x."QuotationHeaderId" = q."Id" AND x."SeedingOrderTypeValue" = 'PP')
                OR q."WaitingEmployeeSD" = "EmployeeId" AND q."SeedingApprovalStatusSD" IS DISTINCT FROM 'Approved'
                    AND EXISTS (SELECT 1 FROM "QuotationDetail" x
                        WHERE x."QuotationHeaderId" = q."Id" AND x."SeedingOrderTypeValue" = 'SD')))::integer,
        (SELECT count(*) FROM "MasterCustomer" c
            WHERE NOT c."IsDelete" AND c."WaitingEmployeeId" = "EmployeeId"
                AND coalesce(c."SeedingApprovalStatusValue", '') NOT IN ('Approved', 'Closed'))::integer,
        (SELECT count(*) FROM "DisassemblyHeader" d
            WHERE NOT d."IsDelete" AND d."IsSelfApproved" AND d."WaitingEmployeeId" = "EmployeeId"
                AND coalesce(d."SeedingApprovalStatusValue", '') NOT IN ('Approved', 'Closed'))::integer,
        (SELECT count(*) FROM "FOCHeader" f
            WHERE NOT f."IsDelete" AND f."WaitingEmployeeId" = "EmployeeId"
                AND coalesce(f."SeedingApprovalStatusValue", '') NOT IN ('Approved', 'Closed'))::integer,
        (SELECT count(*) FROM "Complaint" c
            WHERE NOT c."IsDelete" AND c."WaitingEmployeeId" = "EmployeeId"
                AND c."ComplaintStatusValue" IS DISTINCT FROM 'Closed')::integer,
        (SELECT count(*) FROM "COPSHeader" h
            WHERE NOT h."IsDelete" AND h."WaitingUserId" = "EmployeeId"
                AND h."SeedingCopsStatusValue" IS DISTINCT FROM 'Closed')::integer,
        (SELECT count(*) FROM "DriveFlowHeader" f
            WHERE NOT f."IsDelete" AND f."WaitingUserId" = "EmployeeId"
                AND f."IsClosed" IS NOT TRUE AND f."MasterStatusId" <> 2)::integer;
END
$$;
