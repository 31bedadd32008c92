/*
 * Persists and reads everything the translation add-on keeps in its own tables: the connection
 * settings row, the language mappings, the selected content types, translation projects with one
 * detail row per page, import progress, per-role action permissions, and error logs. Every method
 * goes through the one injected RWSDBContext. Some use EF Core sets and LINQ; others open the
 * context's connection and run stored procedures through raw ADO.NET commands. Almost every method
 * catches its own exceptions, passes stack trace and message to RWSLogErrorToDB, and returns null,
 * false or 0, so callers must check for those values. Projects are saved in two steps: the project
 * row first, then its page rows, which point at the saved project's ProjectId.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using LorreRel.RWSDataContext;
using LorreRel.RWSEntity;
using LorreRel.RWSModels;
using RWSProjectDetails = LorreRel.RWSEntity.RWSProjectDetails;
using LorreRel.Response;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace LorreRel.RWSHelperRepository
{
    public class RWSCommonDBService
    {
        /// <summary>
        /// Sent as the ErrorPage argument by every logging call in this class, so log rows written
        /// here can be told apart from those written by other callers.
        /// </summary>
        private static readonly String pageName = "RWSCommonDBService";
        /// <summary>
        /// Injected and shared by all methods, including the raw-command ones, which borrow its
        /// connection. Entities loaded by one call stay tracked for later calls. EF Core does not
        /// support concurrent operations on one context, so async calls on the same instance must
        /// be awaited one at a time.
        /// </summary>
        private readonly RWSDBContext dbContext;
        public RWSCommonDBService(RWSDBContext _rwsDBContext)
        {
            dbContext = _rwsDBContext;
        }
        /// <summary>
        /// Configuration is handled as a single row: this method, SaveConfigurations and
        /// UpdateConfigurations all take the first row FirstOrDefault finds, with no ordering. It
        /// returns null both when the table is empty and when the query fails, after logging the
        /// failure.
        /// </summary>
        public async Task<RWSConfiguration> GetConfigurations()
        {
            try
            {
                return await dbContext.RWSConfigurations.FirstOrDefaultAsync().ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetConfigurations");
                return null;

            }

        }

        /// <summary>
        /// Returns every mapping row without filtering on IsActive, or null after logging a
        /// failure.
        /// </summary>
        public List<RWSLanguageMappingConfiguration> GetLanguageMappingConfigurations()
        {
            try
            {
                return dbContext.RWSLanguageMappingConfigurations.ToList();

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetLanguageMappingConfigurations");
                return null;

            }

        }

        /// <summary>
        /// Stores a project created through the CreateProjectResponse path. It returns true only
        /// when the project row was inserted and every page row was added afterwards.
        /// </summary>
        public bool SaveProjectDetailsAsync(CreateProjectResponse model, RWSProjectModel _model)
        {
            try
            {
                // SaveProject must run and save first so that rwsProjectEntity carries the key
                // value the page rows refer to. If adding the page rows fails, the project row
                // stays saved, and the catch returns false.
                int row = SaveProject(model, _model, out RWSProject rwsProjectEntity);
                if (row > 0)
                {
                    SaveProjectDetails(_model, rwsProjectEntity);
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "SaveProjectDetailsAsync");
                return false;

            }

        }

        /// <summary>
        /// Same two-step save as SaveProjectDetailsAsync, but the project comes from the Language
        /// Cloud SDK's Project object, so SaveProjectLC builds the row.
        /// </summary>
        public bool SaveProjectDetailsLCAsync(Rws.LanguageCloud.Sdk.Project model, RWSProjectModel _model)
        {
            try
            {
                int row = SaveProjectLC(model, _model, out RWSProject rwsProjectEntity);
                if (row > 0)
                {
                    SaveProjectDetails(_model, rwsProjectEntity);
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "SaveProjectDetailsAsync");
                return false;

            }

        }

        /// <summary>
        /// Combines the service's creation response (result, id and preparation flags) with the
        /// user's choices in _model into a new project row. It inserts that row at once, hands the
        /// tracked entity back through the out parameter, and returns the number of rows written.
        /// </summary>
        private int SaveProject(CreateProjectResponse model, RWSProjectModel _model, out RWSProject rwsProjectEntity)
        {
            rwsProjectEntity = new()
            {
                SourceLanguageCode = _model.SelectedSourceLanguageId,
                TargetLanguageCode = _model.SelectedLanguagesID,
                SelectedProjectOptionId = _model.SelectedProjectOptionId,
                ProjectCreationResult = model.Result,
                ProjectCreationId = model.ProjectId,
                DueDate = _model.DueDate,
                ProjectCreationExpectExtendedPreparationTime = model.ExpectExtendedPreparationTime,
                ProjectCreationIsUsersFirstProject = model.IsUsersFirstProject,
                ProjectDescription = _model.ProjectDescription,
                ProjectName = _model.ProjectName,
                TargetPages = _model.TargetPages,
                ProjectStatus = _model.ProjectStatus
            };

            dbContext.RWSProjects.Add(rwsProjectEntity);

            // The callers treat any value above zero as success; a single Add normally yields 1.
            return dbContext.SaveChanges();//returns number of rows affected
        }

        /// <summary>
        /// The SDK Project supplies only its Id, stored as ProjectCreationId. The response-only
        /// columns get fixed values: 7 for the result and false for both flags.
        /// </summary>
        private int SaveProjectLC(Rws.LanguageCloud.Sdk.Project model, RWSProjectModel _model, out RWSProject rwsProjectEntity)
        {
            rwsProjectEntity = new()
            {
                SourceLanguageCode = _model.SelectedSourceLanguageId,
                TargetLanguageCode = _model.SelectedLanguagesID,
                SelectedProjectOptionId = _model.SelectedProjectOptionId,
                ProjectCreationResult = 7,
                ProjectCreationId = model.Id,
                DueDate = _model.DueDate,
                ProjectCreationExpectExtendedPreparationTime = false,
                ProjectCreationIsUsersFirstProject = false,
                ProjectDescription = _model.ProjectDescription,
                ProjectName = _model.ProjectName,
                TargetPages = _model.TargetPages,
                ProjectStatus = _model.ProjectStatus
            };

            dbContext.RWSProjects.Add(rwsProjectEntity);

            return dbContext.SaveChanges();//returns number of rows affected
        }
        /// <summary>
        /// Writes one detail row per entry in TargetPagesList, copying the page Id and linking the
        /// row to the parent through rwsProjectEntity.ProjectId. An empty list writes nothing, and
        /// a null list throws into the caller's catch.
        /// </summary>
        private void SaveProjectDetails(RWSProjectModel model, RWSProject rwsProjectEntity)
        {
            foreach (var item in model.TargetPagesList)
            {
                RWSProjectDetails rwsProjectDetailsEntity = new()
                {
                    ProjectRefId = rwsProjectEntity.ProjectId,
                    TargetPages = item.Id
                };
                dbContext.RWSProjectDetails.Add(rwsProjectDetailsEntity);
                // Each page row is committed on its own. If a later page fails, the earlier ones
                // stay saved.
                dbContext.SaveChanges();
            }
        }

        public List<RWSPageBlockPropertiesContentType> GetConfigurationPageBlockProperties()
        {
            try
            {
                return dbContext.RWSPageBlockPropertiesContentTypes.ToList();

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetConfigurationPageBlockProperties");
                return null;

            }

        }

        /// <summary>
        /// Reads pkID/Name pairs from the RWSGetTblPropertyDefinition procedure. The caller later
        /// passes this list to SaveConfigurations and UpdateConfigurations to look up names. The
        /// method returns an empty list when no rows come back and null on any failure.
        /// </summary>
        public List<RWSConfigurationModel.RWSTblPropertyDefinitionType> GettblPropertiesDefinationType()
        {
            List<RWSConfigurationModel.RWSTblPropertyDefinitionType> _list = new List<RWSConfigurationModel.RWSTblPropertyDefinitionType>();
            try
            {
                using (var command = dbContext.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "RWSGetTblPropertyDefinition";
                    command.CommandType = CommandType.StoredProcedure;
                    // OpenConnection opens the context's own connection so that the command built
                    // from GetDbConnection can run. The matching CloseConnection runs after reading
                    // finishes, or in the catch when reading fails.
                    dbContext.Database.OpenConnection();
                    using (var result = command.ExecuteReader())
                    {
                        if (result.HasRows)
                        {
                            while (result.Read())
                            {
                                // Convert.ToString turns a DBNull name into an empty string, but
                                // Convert.ToInt32 throws on a DBNull pkID, which sends the whole
                                // call to the catch and returns null.
                                _list.Add(new RWSConfigurationModel.RWSTblPropertyDefinitionType
                                {
                                    pkID = Convert.ToInt32(result["pkID"]),
                                    Name = Convert.ToString(result["Name"])
                                });
                            }
                        }
                        dbContext.Database.CloseConnection();
                        return _list;
                    }
                }
            }
            catch (Exception ex)
            {
                dbContext.Database.CloseConnection();
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GettblPropertiesDefinationType");
                return null;
            }
        }

        /// <summary>
        /// Loads role-to-action rows from the RWSGetActionRoleMapping procedure. MappingId and
        /// ActionId become null where the database value is DBNull, so roles with no mapping can
        /// still appear in the list.
        /// </summary>
        public List<RWSGetActionRoleMappingModel> GetRoleActionMapping()
        {
            List<RWSGetActionRoleMappingModel> _list = new List<RWSGetActionRoleMappingModel>();
            try
            {
                using (var command = dbContext.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "RWSGetActionRoleMapping";
                    command.CommandType = CommandType.StoredProcedure;
                    dbContext.Database.OpenConnection();
                    using (var result = command.ExecuteReader())
                    {
                        if (result.HasRows)
                        {
                            while (result.Read())
                            {
                                // RoleName, RoleId and ActionName use ToString, which turns DBNull
                                // into an empty string. The null check on ActionName therefore
                                // does not change the outcome for DBNull values.
                                _list.Add(new RWSGetActionRoleMappingModel
                                {
                                    MappingId = result["MappingId"] is not DBNull ? Convert.ToInt32(result["MappingId"]): null,
                                    ActionId = result["ActionId"] is not DBNull ? Convert.ToInt32(result["ActionId"]): null,
                                    RoleName = result["RoleName"].ToString(),
                                    RoleId= result["RoleId"].ToString(),
                                    ActionName = result["ActionName"] != null ? result["ActionName"].ToString() : String.Empty
                                });
                            }
                        }
                        dbContext.Database.CloseConnection();
                        return _list;
                    }
                }
            }
            catch (Exception ex)
            {
                dbContext.Database.CloseConnection();
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetRoleActionMapping");
                return null;
            }
        }

        /// <summary>
        /// Reads the list of actions (id and name) from RWSGetActionMasterData. It returns an empty
        /// list for no rows and null on failure, including when an ActionId is DBNull.
        /// </summary>
        public List<RWSActionType> GetActionMasterData()
        {
            List<RWSActionType> _list = new List<RWSActionType>();
            try
            {
                using (var command = dbContext.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "RWSGetActionMasterData";
                    command.CommandType = CommandType.StoredProcedure;
                    dbContext.Database.OpenConnection();
                    using (var result = command.ExecuteReader())
                    {
                        if (result.HasRows)
                        {
                            while (result.Read())
                            {
                                _list.Add(new RWSActionType
                                {
                                    ID = Convert.ToInt32(result["ActionId"]),
                                    Name = result["ActionName"].ToString(),
                                });
                            }
                        }
                        dbContext.Database.CloseConnection();
                        return _list;
                    }
                }
            }
            catch (Exception ex)
            {
                dbContext.Database.CloseConnection();
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetActionMasterData");
                return null;
            }
        }

        public List<string> GetRoleByUserName(string userName)
        {
            List<string> _list = new List<string>();
            try
            {
                using (var command = dbContext.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "RWSGetUserRoles";
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@UserName", userName));
                    dbContext.Database.OpenConnection();
                    using (var result = command.ExecuteReader())
                    {
                        if (result.HasRows)
                        {
                            while (result.Read())
                            {
                                // The reader is never null inside the loop, and a DBNull value is
                                // not null either. A DBNull role name therefore passes this check
                                // and is added as an empty string.
                                if (result != null && result["RoleName"] != null)
                                {
                                    string roleName = result["RoleName"].ToString();
                                    _list.Add(roleName);
                                }                                
                            }
                        }
                        dbContext.Database.CloseConnection();
                        return _list;
                    }
                }
            }
            catch (Exception ex)
            {
                dbContext.Database.CloseConnection();
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetUserByUserName");
                return null;
            }
        }

        /// <summary>
        /// Passes one checkbox change to RWSCreateUpdateRoleActionMapping. IsChecked tells the
        /// procedure whether to grant or withdraw ActionTypeId for RoleId.
        /// </summary>
        public bool RWSCreateUpdateRoleActionMapping(int ActionTypeId,string RoleId, bool IsChecked)
        {
            try
            {
                using (var command = dbContext.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "RWSCreateUpdateRoleActionMapping";
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@ActionTypeId", ActionTypeId));
                    command.Parameters.Add(new SqlParameter("@RoleId", RoleId));
                    command.Parameters.Add(new SqlParameter("@IsChecked", IsChecked));
                    dbContext.Database.OpenConnection();
                    // ExecuteReader runs the procedure. The method returns true as soon as the
                    // reader is created and never reads its results, so true only means the
                    // procedure did not raise an error.
                    using (var result = command.ExecuteReader())
                    {
                        dbContext.Database.CloseConnection();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                dbContext.Database.CloseConnection();
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "RWSCreateUpdateRoleActionMapping");
                return false;
            }
        }

        /// <summary>
        /// Every catch block in this class calls this method with stack trace and message joined by
        /// a comma. It runs the dbo.RWS_ErrorLog procedure and returns ExecuteNonQuery's count.
        /// </summary>
        public int RWSLogErrorToDB(string ErrorMessage, string ErrorPage, string ErrorMethod)
        {
            try
            {
                using (var command = dbContext.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "dbo.RWS_ErrorLog";
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@ErrorMessage", ErrorMessage));
                    command.Parameters.Add(new SqlParameter("@ErrorPage", ErrorPage));
                    command.Parameters.Add(new SqlParameter("@ErrorMethod", ErrorMethod));
                    dbContext.Database.OpenConnection();
                    // Any exception raised here, including a failed connection, is swallowed and 0
                    // is returned. A failure while logging therefore never escapes from a caller's
                    // catch block.
                    var res = command.ExecuteNonQuery();
                    dbContext.Database.CloseConnection();
                    return res;
                }
            }
            catch (Exception)
            {
                dbContext.Database.CloseConnection();
                // do not do anything with this exception
                return 0;
            }
        }

        /// <summary>
        /// Inserts model as a new configuration row, then inserts one content-type row per id in
        /// model.SelectedID. It returns the first configuration row in the table, which is not
        /// necessarily the row just added when other rows already exist.
        /// </summary>
        public async Task<RWSConfiguration> SaveConfigurations(RWSConfiguration model, List<RWSConfigurationModel.RWSTblPropertyDefinitionType> tblPropertyDefinitions)
        {
            try
            {
                // Marking the entry Added forces an INSERT for model, even if its key is already
                // set.
                dbContext.Entry(model).State = EntityState.Added;
                await dbContext.SaveChangesAsync().ConfigureAwait(false);

                // If SelectedID is null, the foreach throws. The configuration row has already
                // been saved by then, and the method logs the error and returns null.
                int[]? selectedIds = model.SelectedID;

                foreach (int selectedId in selectedIds)
                {

                    // The name comes from the pkID lookup in tblPropertyDefinitions. An id with no
                    // match gets a null name; for example, id 12 is stored with a null name if no
                    // entry has pkID 12.
                    var PageBlock = new RWSPageBlockPropertiesContentType
                    {
                        PageBlockContentTypePKId = selectedId,
                        PageBlockContentTypeName = tblPropertyDefinitions.Where(x => x.pkID == selectedId).Select(s => s.Name).FirstOrDefault()
                    };

                    await dbContext.RWSPageBlockPropertiesContentTypes.AddAsync(PageBlock).ConfigureAwait(false);
                    await dbContext.SaveChangesAsync().ConfigureAwait(false);
                }




                return await dbContext.RWSConfigurations.FirstOrDefaultAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "SaveConfigurations");
                return null;

            }

        }

        /// <summary>
        /// Records import progress in the project's ImportStatus column as a comma-separated list
        /// of target languages. It does nothing when no project has the given ProjectCreationId. It
        /// has no catch, so database errors reach the caller.
        /// </summary>
        public async Task SaveImportStatus(string projectId, string targetLanguage, Boolean isCancelled = false)
        {
            //update import status in database
            var result = await dbContext.RWSProjects.FirstOrDefaultAsync(x => x.ProjectCreationId == projectId);

            if (result != null)
            {
                // Example: ImportStatus "de-DE" with targetLanguage "fr-FR" becomes "de-DE,fr-FR",
                // and a second call with "fr-FR" leaves it unchanged. A null status simply becomes
                // the language. A status of "CANCELLED" followed by "fr-FR" becomes
                // "CANCELLED,fr-FR".
                if (!isCancelled && targetLanguage != null)
                {
                    List<string> allImportedTargetLanguages = new List<string>();

                    if (result.ImportStatus != null)
                    {
                        allImportedTargetLanguages = result.ImportStatus.Split(",").ToList();

                        // do not add a language which already exists (even though this shouldn't happen)
                        if (!allImportedTargetLanguages.Contains(targetLanguage))
                        {
                            allImportedTargetLanguages.Add(targetLanguage);
                            result.ImportStatus = String.Join(",", allImportedTargetLanguages);
                        }
                    }
                    else
                    {
                        result.ImportStatus = targetLanguage;
                    }
                }
                else if (isCancelled && targetLanguage == null)
                {
                    // Only the pairing of a cancellation with a null language writes CANCELLED. A
                    // cancellation that names a language, or a null language without cancellation,
                    // changes nothing but still saves.
                    result.ImportStatus = "CANCELLED";
                }

                // Setting the state to Modified marks every column for update, not only
                // ImportStatus.
                dbContext.Entry(result).State = EntityState.Modified;
                await dbContext.SaveChangesAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Upadte the Configuration
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<RWSConfiguration> UpdateConfigurations(RWSConfiguration model, List<RWSConfigurationModel.RWSTblPropertyDefinitionType> tblPropertyDefinitions)
        {
            // This lookup sits outside the try, so a failure here reaches the caller instead of
            // being logged.
            var existingModel = await dbContext.RWSConfigurations?.FirstOrDefaultAsync();
            try
            {
                if (existingModel != null)
                {
                    // The updated fields are copied one by one onto the tracked row, and any field
                    // not listed here keeps its stored value. When no configuration row exists,
                    // nothing is written and the final query returns null.
                    existingModel.ModifiedDate = model.ModifiedDate;
                    existingModel.Tenant = model.Tenant;
                    existingModel.SelectedID = model.SelectedID;
                    existingModel.BaseUrl = model.BaseUrl;
                    existingModel.ClientID = model.ClientID;
                    existingModel.ClientSecret = model.ClientSecret;
                    existingModel.SelectedTranslationActionType = model.SelectedTranslationActionType;
                    existingModel.EnableCDATA = model.EnableCDATA;
                    existingModel.AllowPageNameTranslation = model.AllowPageNameTranslation;
                    existingModel.AllowBlockNameTranslation = model.AllowBlockNameTranslation;
                    dbContext.Entry(existingModel).State = EntityState.Modified;

                    // All stored content-type rows are scheduled for removal and replaced by rows
                    // built from SelectedID. A null SelectedID therefore clears the selection
                    // entirely.
                    List<RWSPageBlockPropertiesContentType> Pages = dbContext.RWSPageBlockPropertiesContentTypes.ToList();
                    HashSet<RWSPageBlockPropertiesContentType> listedPageTypes = new HashSet<RWSPageBlockPropertiesContentType>();
                    dbContext.RWSPageBlockPropertiesContentTypes.RemoveRange(Pages);

                    if (model.SelectedID != null)
                    {
                        int[]? Blocks = model.SelectedID;

                        foreach (int block in Blocks)
                        {
                            var PageBLock = new RWSPageBlockPropertiesContentType
                            {
                                PageBlockContentTypePKId = block,
                                PageBlockContentTypeName = tblPropertyDefinitions.Where(x => x.pkID == block).Select(s => s.Name).FirstOrDefault()
                            };
                            listedPageTypes.Add(PageBLock);
                        }

                        await dbContext.RWSPageBlockPropertiesContentTypes.AddRangeAsync(listedPageTypes).ConfigureAwait(false);

                    }
                    // This single SaveChangesAsync commits the configuration update, the removals
                    // and the new content-type rows together.
                    await dbContext.SaveChangesAsync();
                }


                return await dbContext.RWSConfigurations.FirstOrDefaultAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "UpdateConfiguration");
                return null;
            }
        }

        /// <summary>
        ///  Update in databse
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<bool> SaveOrUpdateLangugaeMapping(RWSLanguageMappingConfiguration model)
        {

            // First() sits outside the try and throws when no configuration row exists. Without
            // that row no mapping can be linked, and the exception reaches the caller instead of
            // returning false.
            var result = dbContext.RWSConfigurations?.First();
            try
            {


                // Every existing mapping is removed and the whole set is rebuilt from
                // model.UnSelectedMapRWSLanguageList. Each entry pairs its EpiEnabledLanguageCode
                // with its SelectedLanguageCode, is marked active, and is stamped with local time.
                List<RWSLanguageMappingConfiguration> Mappings = dbContext.RWSLanguageMappingConfigurations.ToList();
                if (Mappings.Count > 0)
                {
                    foreach (RWSLanguageMappingConfiguration rows in Mappings)
                    {
                        dbContext.RWSLanguageMappingConfigurations.Remove(rows);
                    }

                    //save the selected languages mapping
                    if (model.UnSelectedMapRWSLanguageList.Count > 0)
                    {

                        // Each new mapping is saved on its own. The first of these saves also
                        // commits the removals queued above.
                        foreach (var lang in model.UnSelectedMapRWSLanguageList)
                        {
                            var rows = new RWSLanguageMappingConfiguration
                            {
                                ConfigurationRefId = result?.ID ?? default,
                                EpiLanguageCode = lang.EpiEnabledLanguageCode,
                                RWSLanguageCode = lang.SelectedLanguageCode,
                                IsActive = true,
                                ModifiedDate = System.DateTime.Now
                            };


                            await dbContext.RWSLanguageMappingConfigurations.AddAsync(rows).ConfigureAwait(false);
                            await dbContext.SaveChangesAsync().ConfigureAwait(false);
                        }


                    }

                    // When the incoming list is empty, this save is the one that commits the
                    // removals, leaving no mappings.
                    await dbContext.SaveChangesAsync().ConfigureAwait(false);

                }
                else
                {
                    //save the selected languages mapping
                    if (model.UnSelectedMapRWSLanguageList.Count > 0)
                    {

                        foreach (var lang in model.UnSelectedMapRWSLanguageList)
                        {
                            var rows = new RWSLanguageMappingConfiguration
                            {
                                ConfigurationRefId = result?.ID ?? default,
                                EpiLanguageCode = lang.EpiEnabledLanguageCode,
                                RWSLanguageCode = lang.SelectedLanguageCode,
                                IsActive = true,
                                ModifiedDate = System.DateTime.Now
                            };

                            // AddRangeAsync receives a single entity here, so it behaves like
                            // AddAsync.
                            await dbContext.RWSLanguageMappingConfigurations.AddRangeAsync(rows).ConfigureAwait(false);
                            await dbContext.SaveChangesAsync().ConfigureAwait(false);
                        }


                    }
                }
                // Returns true once every mapping is written. A failure partway leaves the rows
                // saved so far and returns false.
                return true;
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "UpdateLangugaeMapping");
                return false;
            }

        }

        public List<RWSProject> GetNonTranslatedProjectListFromDB()
        {
            try
            {
                // Filters on ProjectStatus values Preparing (0) and PartialExport (5).
                // UpdateProjectStatus is the method in this class that changes that value.
                return dbContext.RWSProjects.Where(x => x.ProjectStatus == (int)RWSEnumConfig.ProjectStatusEnum.Preparing || x.ProjectStatus == (int)ProjectDownloadStatus.PartialExport).ToList();

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetNonTranslatedProjectListFromDB");
                return null;

            }

        }

        public RWSProject GetProjectFromDB(string projectId)
        {
            try
            {
                // Looks up by the service-side ProjectCreationId, not the local ProjectId, and
                // returns null when there is no match.
                return dbContext.RWSProjects.FirstOrDefault(x => x.ProjectCreationId == projectId);
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetProjectFromDB");
                return null;
            }
        }

        public List<RWSProject> GetAllProjectListFromDB()
        {
            try
            {
                return dbContext.RWSProjects.ToList();

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetAllProjectListFromDB");
                return null;

            }

        }

        /// <summary>
        /// Sets a new status on the project with the given ProjectCreationId. It returns the number
        /// of rows written, or 0 when the project is not found or the save fails.
        /// </summary>
        public async ValueTask<int> UpdateProjectStatus(int projectstatus, string projid)
        {
            try
            {
                RWSProject rwsproject = dbContext.RWSProjects.Where(x => x.ProjectCreationId == projid).FirstOrDefault();

                if (rwsproject != null)
                {
                    rwsproject.ProjectStatus = projectstatus;
                    // The Selected* properties are refilled from the stored language codes before
                    // saving.
                    rwsproject.SelectedSourceLanguageId = rwsproject.SourceLanguageCode;
                    rwsproject.SelectedLanguagesID = rwsproject.TargetLanguageCode;
                    dbContext.RWSProjects.Attach(rwsproject);
                    // The entity is already tracked by the query above, so Attach leaves it
                    // attached. Flagging ProjectStatus guarantees the status column is in the
                    // UPDATE.
                    dbContext.Entry(rwsproject).Property(e => e.ProjectStatus).IsModified = true;

                    return await dbContext.SaveChangesAsync().ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "UpdateProjectStatus");
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Returns the page rows of one project, keyed by the local ProjectId. It has no catch, so
        /// errors reach the caller.
        /// </summary>
        public List<RWSProjectDetails> GetProjectDetailsListFromDB(int projectid)
        {
            // The first ToList loads the whole table, and the ProjectRefId filter then runs in
            // memory.
            var result = dbContext.RWSProjectDetails.ToList().Where(x => x.ProjectRefId == projectid).ToList();

            return result;
        }

        /// <summary>
        /// Unfiltered dump of every page row, used by the diagnostics screen. It returns null after
        /// logging a failure.
        /// </summary>
        public List<RWSProjectDetails> GetAllProjectDetailsDebugListFromDB()
        {
            try
            {
                return dbContext.RWSProjectDetails.ToList();

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetAllProjectDetailsDebugListFromDB");
                return null;

            }

        }

        /// <summary>
        /// Returns every configuration row, not only the first one the other methods use.
        /// </summary>
        public List<RWSConfiguration> GetConfigurationDetailsDebugListFromDB()
        {
            try
            {
                return dbContext.RWSConfigurations.ToList();

            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetConfigurationDetailsDebugListFromDB");
                return null;

            }

        }
        /// <summary>
        /// Reads the whole error log through the RWSGetExceptionLogDetails procedure. It returns an
        /// empty list for no rows and null on failure.
        /// </summary>
        public List<RWSGetExceptionLogModel> RWSGetExceptionLogDetails()
        {
            List<RWSGetExceptionLogModel> _list = new List<RWSGetExceptionLogModel>();
            try
            {
                using (var command = dbContext.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "RWSGetExceptionLogDetails";
                    command.CommandType = CommandType.StoredProcedure;
                    dbContext.Database.OpenConnection();
                    using (var result = command.ExecuteReader())
                    {
                        if (result.HasRows)
                        {
                            while (result.Read())
                            {
                                // DateErrorRaised is turned into text with ToString, so its format
                                // follows the value's default string conversion. A DBNull ID
                                // throws and leads to the null return.
                                _list.Add(new RWSGetExceptionLogModel
                                {
                                    ID = Convert.ToInt32(result["ID"]),
                                    ErrorMessage = result["ErrorMessage"].ToString(),
                                    ErrorMethod = result["ErrorMethod"].ToString(),
                                    ErrorPage = result["ErrorPage"].ToString(),
                                    DateErrorRaised = result["DateErrorRaised"].ToString(),
                                });
                            }
                        }
                        dbContext.Database.CloseConnection();
                        return _list;
                    }
                }
            }
            catch (Exception ex)
            {
                dbContext.Database.CloseConnection();
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "RWSGetExceptionLogDetails");
                return null;
            }
        }
        /// <summary>
        /// Returns one page of log rows, newest ID first, together with the total row count so that
        /// the screen can work out the number of pages.
        /// </summary>
        public RWSGetExceptionLogsPaginatedModel RWSGetExceptionLogsPaginated(int take, int skip)
        {
            try
            {
                // The count and the page are two separate queries, so rows logged between them can
                // make Total disagree with the page contents.
                int count = dbContext.RWSExceptionLog.Count();
                // Example: take 10, skip 20 returns the 21st to 30th rows in descending ID order.
                // A skip past the end returns an empty list with the full Total.
                var res = dbContext.RWSExceptionLog.OrderByDescending(x => x.ID).Skip(skip).Take(take).ToList();
               
                return new RWSGetExceptionLogsPaginatedModel
                {
                    Total = count,
                    ExceptionLogs = res
                };
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "RWSGetExceptionLogsPaginated");
                return null;

            }

        }

        /// <summary>
        /// Pages projects newest CreatedDate first. The projection into RWSDebugProjectModel runs
        /// in the query, so only the listed columns are read.
        /// </summary>
        public ProjectListFromDBPaginatedModel GetAllProjectListFromDBPaginated(int take, int skip)
        {
            try
            {
                int count = dbContext.RWSProjects.Count();
                var res = dbContext.RWSProjects.OrderByDescending(x => x.CreatedDate).Skip(skip).Take(take).Select(item => new RWSDebugProjectModel
                {
                    ProjectId = item.ProjectId,
                    ProjectName = item.ProjectName,
                    ProjectDescription = item.ProjectDescription,
                    ProjectOption = item.SelectedProjectOptionId,
                    SourceLanguage = item.SourceLanguageCode,
                    TargetLanguage = item.TargetLanguageCode,
                    TargetPages = item.TargetPages,
                    ProjectStatus = item.ProjectStatus,
                    CreatedDate = item.CreatedDate
                }).ToList();

                return new ProjectListFromDBPaginatedModel
                {
                    Total = count,
                    ProjectListFromDB = res
                };
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetAllProjectListFromDBPaginated");
                return null;

            }

        }
        /// <summary>
        /// Pages the page rows newest first and returns them with the total count, in the same way
        /// as the other paged methods.
        /// </summary>
        public ProjectDetailsListFromDBPaginatedModel GetAllProjectDetailsDebugListFromDBPaginated(int take, int skip)
        {
            try
            {
                int count = dbContext.RWSProjectDetails.Count();
                var res = dbContext.RWSProjectDetails.OrderByDescending(x => x.CreatedDate).Skip(skip).Take(take).Select(item => new RWSProjectDetailsModel
                {
                    ProjectDetailId = item.ProjectDetailId,
                    ProjectRef = item.ProjectRef,
                    ProjectRefId = item.ProjectRefId,
                    TargetPages = item.TargetPages,
                    CreatedDate = item.CreatedDate
                }).ToList();

                return new ProjectDetailsListFromDBPaginatedModel
                {
                    Total = count,
                    ProjectDetailsListFromDB = res
                };
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetAllProjectDetailsDebugListFromDBPaginated");
                return null;

            }

        }
        /// <summary>
        /// Pages the configuration rows newest first. The projection copies the connection fields,
        /// including ClientID and ClientSecret, into RWSConfigurationDetails.
        /// </summary>
        public ConfigurationDetailsDebugListFromDBPaginated GetConfigurationDetailsDebugListFromDBPaginated(int take, int skip)
        {
            try
            {
                int count = dbContext.RWSConfigurations.Count();
                var res = dbContext.RWSConfigurations.OrderByDescending(x => x.CreatedDate).Skip(skip).Take(take).Select(item => new RWSConfigurationDetails 
                {
                    ID = item.ID,
                    Tenant = item.Tenant,
                    ClientID = item.ClientID,
                    ClientSecret = item.ClientSecret,
                    BaseUrl = item.BaseUrl,
                    SelectedTranslationActionType = item.SelectedTranslationActionType,
                    ModifiedDate = item.ModifiedDate,
                    CreatedDate = item.CreatedDate
                }).ToList();

                return new ConfigurationDetailsDebugListFromDBPaginated
                {
                    Total = count,
                    ConfigurationDetailsListFromDB = res
                };
            }
            catch (Exception ex)
            {
                RWSLogErrorToDB(ex.StackTrace + "," + ex.Message, pageName, "GetConfigurationDetailsDebugListFromDBPaginated");
                return null;

            }

        }
    }
}
