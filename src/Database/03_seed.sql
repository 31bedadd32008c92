-- Seed rows: the CMS stand-in's property definition types (same ids as ContentTypes.DefinitionTypes
-- in stubs/Cms), the actions Read and Write, the roles and the users the sign-in stand-in can be.
INSERT INTO tblPropertyDefinitionType (pkID, Name) VALUES
    (1, 'Boolean'), (2, 'Number'), (4, 'String'), (5, 'LongString'), (6, 'XhtmlString'),
    (7, 'ContentArea'), (8, 'StringList'), (9, 'LinkCollection'), (10, 'XhtmlStringList'),
    (11, 'LinkDataCollection'), (12, 'TeaserBlock'), (13, 'ListItemBlockList')
ON CONFLICT DO NOTHING;

INSERT INTO RWSAction (ActionId, ActionName) VALUES (1, 'Read'), (2, 'Write') ON CONFLICT DO NOTHING;

INSERT INTO RWSRole (RoleId, RoleName) VALUES ('1', 'WebAdmins'), ('2', 'WebEditors') ON CONFLICT DO NOTHING;

INSERT INTO RWSUserRole (UserName, RoleId) VALUES ('admin', '1'), ('editor', '2') ON CONFLICT DO NOTHING;

INSERT INTO RWSRoleActionMapping (RoleId, ActionId) VALUES ('1', 1), ('1', 2), ('2', 1) ON CONFLICT DO NOTHING;
