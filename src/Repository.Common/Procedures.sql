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
