-- The stored procedures RWSCommonDBService calls, as PostgreSQL functions. Parameter and column
-- names are quoted, as the code names them; function names are not, as the code's command texts
-- reach them folded to lower case.
CREATE OR REPLACE FUNCTION RWSGetTblPropertyDefinition()
RETURNS TABLE ("pkID" integer, "Name" text) LANGUAGE sql STABLE AS $$
    SELECT pkID, Name FROM tblPropertyDefinitionType ORDER BY Name, pkID;
$$;

-- Every role, with one row per action it holds, or one row with no action.
CREATE OR REPLACE FUNCTION RWSGetActionRoleMapping()
RETURNS TABLE ("MappingId" integer, "ActionId" integer, "RoleName" text, "RoleId" text, "ActionName" text) LANGUAGE sql STABLE AS $$
    SELECT m.MappingId, m.ActionId, r.RoleName, r.RoleId, a.ActionName
    FROM RWSRole r
    LEFT JOIN RWSRoleActionMapping m ON m.RoleId = r.RoleId
    LEFT JOIN RWSAction a ON a.ActionId = m.ActionId
    ORDER BY r.RoleName, m.ActionId;
$$;

CREATE OR REPLACE FUNCTION RWSGetActionMasterData()
RETURNS TABLE ("ActionId" integer, "ActionName" text) LANGUAGE sql STABLE AS $$
    SELECT ActionId, ActionName FROM RWSAction ORDER BY ActionId;
$$;

CREATE OR REPLACE FUNCTION RWSGetUserRoles("UserName" text)
RETURNS TABLE ("RoleName" text) LANGUAGE sql STABLE AS $$
    SELECT r.RoleName FROM RWSUserRole u JOIN RWSRole r ON r.RoleId = u.RoleId WHERE u.UserName = $1 ORDER BY r.RoleName;
$$;

-- A checked pair is stored once; an unchecked pair is removed.
CREATE OR REPLACE FUNCTION RWSCreateUpdateRoleActionMapping("ActionTypeId" integer, "RoleId" text, "IsChecked" boolean)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF $3 THEN
        INSERT INTO RWSRoleActionMapping (RoleId, ActionId) VALUES ($2, $1) ON CONFLICT DO NOTHING;
    ELSE
        DELETE FROM RWSRoleActionMapping WHERE RoleId = $2 AND ActionId = $1;
    END IF;
END;
$$;

CREATE OR REPLACE FUNCTION RWSGetExceptionLogDetails()
RETURNS TABLE ("ID" integer, "ErrorMessage" text, "ErrorMethod" text, "ErrorPage" text, "DateErrorRaised" timestamp) LANGUAGE sql STABLE AS $$
    SELECT l."ID", l."ErrorMessage", l."ErrorMethod", l."ErrorPage", l."DateErrorRaised" FROM "RWSExceptionLog" l ORDER BY l."ID" DESC;
$$;

CREATE OR REPLACE FUNCTION dbo.RWS_ErrorLog("ErrorMessage" text, "ErrorPage" text, "ErrorMethod" text)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO "RWSExceptionLog" ("ErrorMessage", "ErrorPage", "ErrorMethod", "DateErrorRaised") VALUES ($1, $2, $3, localtimestamp);
$$;
