/*
 * Gives SQLite-backed data models a shared base. It gets the async connection from the
 * DatabaseManager registered in TinyIoC, creates tables lazily through subclass overrides, and
 * offers generic bulk insert, query, count, insert, update and delete helpers. Each public
 * overload wraps its arguments into lists and hands them to a private core method. That method
 * fetches a connection when none is passed, calls Initialize, and then either builds an
 * AsyncTableQuery or runs a transaction on a synchronous SQLiteConnection. The one piece of state
 * they share is the initialization flag: a non-null CreateTables result sets it and Destroy clears
 * it, so the first operation after a Destroy recreates the tables.
 */
using BririDex.Shared.Core.Diagnostics;
using SQLite;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TinyIoC;

namespace BririDex.Shared.Core.Database {
    public abstract class BaseDataModel {
        /// <summary>
        /// Tracks per instance whether CreateTables has succeeded. Every core operation checks it
        /// through Initialize, and Destroy resets it so the tables are rebuilt on next use.
        /// </summary>
        protected bool DataModelInitiailized { get; private set; }
        /// <summary>
        /// Each instance starts uninitialized, so two model objects sharing one connection each run
        /// their own CreateTables before their first operation.
        /// </summary>
        public BaseDataModel() : base() {
            this.DataModelInitiailized = false;
            return;
        }
        /// <summary>
        /// Throws when the container's DatabaseManager is null or its Connection is null. The core
        /// methods call this inside their try blocks and turn the failure into a default result.
        /// BulkInsert, the parameterless Initialize and the parameterless Destroy call it outside
        /// any try, so for them the exception reaches the caller.
        /// </summary>
        protected SQLiteAsyncConnection GetConnection() {
            SQLiteAsyncConnection oConn = null;
            Logger.Trace("[BaseDataModel:GetConnection]");
            DatabaseManager oDatabaseMgr = TinyIoCContainer.Current.Resolve<DatabaseManager>();
            if(oDatabaseMgr != null) {
                oConn = oDatabaseMgr.Connection;
            }
            if(oConn == null) {
                throw new Exception("[BaseDataModel:GetConnection] NULL CONNECTION");
            }
            return oConn;
        }
        /// <summary>
        /// The base returns null, which Initialize treats as failure. A subclass that does not
        /// override this never becomes initialized, and every query, count, update and delete skips
        /// its database work.
        /// </summary>
        protected virtual async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn) { return null; }
        /// <summary>
        /// Destroy counts as successful only when this returns exactly 1. With the base value of 0,
        /// Destroy reports false even though it still clears the initialization flag.
        /// </summary>
        protected virtual async Task<int> DropTables(SQLiteAsyncConnection oConn) { return 0; }
        /// <summary>
        /// GetConnection is evaluated before the overload's try block runs, so a missing connection
        /// throws here instead of returning false.
        /// </summary>
        protected virtual async Task<bool> Initialize() {
            return await this.Initialize(this.GetConnection());
        }
        /// <summary>
        /// Runs CreateTables at most once while the flag stays set. Any exception from table
        /// creation is logged and swallowed, and the current flag is returned. A null connection
        /// also returns the flag unchanged, so it yields true if the model was already initialized.
        /// </summary>
        protected virtual async Task<bool> Initialize(SQLiteAsyncConnection oConn) {
            Logger.Trace("[BaseDataModel:Initialize]");
            try {
                if(!this.DataModelInitiailized && oConn != null) {
                    CreateTablesResult oCreateTablesResult = await this.CreateTables(oConn);
                    if(oCreateTablesResult != null) {
                        // The results map each table type to the outcome sqlite-net reports for
                        // it. They are only logged and do not affect success.
                        foreach(KeyValuePair<System.Type, CreateTableResult> oPair in oCreateTablesResult.Results) {
                            Logger.Trace("[BaseDataModel:Initialize] Result oPair.Key=" + oPair.Key?.ToString());
                            Logger.Trace("[BaseDataModel:Initialize] Result oPair.Value=" + oPair.Value.ToString());
                        }
                        // Only a non-null result marks the model ready, so an override that
                        // returns null makes every later call try creation again.
                        this.DataModelInitiailized = true;
                    }
                }
            } catch(Exception e) {
                Logger.Trace("[BaseDataModel:Initialize] EXCEPTION E=" + e.ToString());
            }
            Logger.Trace("[BaseDataModel:Initialize] DataModelInitiailized=" + this.DataModelInitiailized.ToString());
            return this.DataModelInitiailized;
        }
        public virtual async Task<bool> Destroy() {
            return await this.Destroy(this.GetConnection());
        }
        /// <summary>
        /// The flag is reset whatever DropTables returns, so even a failed drop forces the next
        /// Initialize to run CreateTables again. A null connection returns false and leaves the
        /// flag as it was.
        /// </summary>
        public virtual async Task<bool> Destroy(SQLiteAsyncConnection oConn) {
            bool bSuccess = false;
            Logger.Trace("[BaseDataModel:Destroy]");
            if(oConn != null) {
                //Drop the DB objects (tables) here
                int iResult = await this.DropTables(oConn);
                Logger.Trace("[BaseDataModel:Destroy] iResult=" + iResult.ToString());
                bSuccess = (iResult == 1);
                //Reset Initialization flag
                this.DataModelInitiailized = false;
            }
            Logger.Trace("[BaseDataModel:Destroy] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
        /// <summary>
        /// Both short overloads pass true for bDestroyBeforeInsert, so they drop and recreate the
        /// tables before inserting and replace all existing data.
        /// </summary>
        public async Task<int> BulkInsert<T>(List<T> oItems) {
            return await this.BulkInsert<T>(oItems, null, null, true);
        }
        public async Task<int> BulkInsert<T>(List<T> oItems, Func<T, BaseTable> oItemConverter) {
            return await this.BulkInsert<T>(oItems, oItemConverter, null, true);
        }
        /// <summary>
        /// Destroy must come before Initialize. Destroy clears the flag, which makes Initialize
        /// recreate the tables it just dropped. Without that order, inserts would go into dropped
        /// tables. The method returns how many inserts reported one affected row. A null item list
        /// returns 0, but the tables have still been wiped and recreated.
        /// </summary>
        public async Task<int> BulkInsert<T>(List<T> oItems, Func<T, BaseTable> oItemConverter, SQLiteAsyncConnection oConn, bool bDestroyBeforeInsert) {
            int iInsertResult = 0;
            int iInsertCount = 0;
            if(oConn == null) {
                oConn = this.GetConnection();
            }
            if(bDestroyBeforeInsert) {
                Logger.Trace("[BaseDataModel:BulkInsert] Destroy");
                bool bDestorySuccess = await this.Destroy(oConn);
                Logger.Trace("[BaseDataModel:BulkInsert] bDestorySuccess=" + bDestorySuccess.ToString());
            }
            if(await this.Initialize(oConn)) {
                Logger.Trace("[BaseDataModel:BulkInsert] Initialized");
                if(oItems != null) {
                    if(oItemConverter == null) {
                        Logger.Trace("[BaseDataModel:BulkInsert] Use Default Converter");
                        // The fallback uses an `as` cast, so any item that does not derive from
                        // BaseTable is passed to Insert as null.
                        oItemConverter = (T raw) => {
                            return raw as BaseTable;
                        };
                    }
                    // All inserts run in one sqlite-net transaction. An exception inside the
                    // lambda rolls the batch back and propagates out of BulkInsert, because this
                    // method has no catch.
                    await oConn.RunInTransactionAsync((SQLiteConnection tran) => {
                        Logger.Trace("[BaseDataModel:BulkInsert] Transaction Start");
                        DateTime oTransStart = DateTime.Now;
                        foreach(T oItem in oItems) {
                            // Insert returns the number of rows affected, and only a result of
                            // exactly 1 adds to the count. For example, 10 items where one insert
                            // returns 0 give a count of 9.
                            iInsertResult = tran.Insert(oItemConverter.Invoke(oItem));
                            if(iInsertResult == 1) {
                                iInsertCount++;
                            }
                        }
                        DateTime oTransEnd = DateTime.Now;
                        // The elapsed time comes from a difference in ticks, each tick being 100
                        // ns. A gap of 25,000 ticks logs as 2.5ms.
                        Logger.Trace("[BaseDataModel:BulkInsert] Transaction Complete. Elapsed=" + (new TimeSpan(oTransEnd.Ticks - oTransStart.Ticks).TotalMilliseconds).ToString() + "ms");
                    });
                }
            }
            Logger.Trace("[BaseDataModel:BulkInsert] iInsertCount=" + iInsertCount.ToString());
            return iInsertCount;
        }
        /// <summary>
        /// Uses object as the sort key type with a null sort expression. QueryCore skips null
        /// sorts, so the rows come back in whatever order the database returns them.
        /// </summary>
        public async Task<List<T>> Query<T>(Expression<Func<T, bool>> oFilterExpression) where T : new() {
            return await this.Query<T, System.Object>(oFilterExpression, null, true, null);
        }
        public async Task<List<T>> Query<T>(Expression<Func<T, bool>> oFilterExpression, SQLiteAsyncConnection oConn) where T : new() {
            return await this.Query<T, System.Object>(oFilterExpression, null, true, oConn);
        }
        public async Task<List<T>> Query<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending = true) where T : new() {
            return await this.Query<T, U>(oFilterExpression, oSortExpression, bSortAscending, null);
        }
        public async Task<List<T>> Query<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending, SQLiteAsyncConnection oConn) where T : new() {
            // Wraps the single filter, sort and direction into one-element lists so that all
            // overloads share the list-based path.
            return await this.Query<T, U>(
                new List<Expression<Func<T, bool>>> { oFilterExpression },
                new List<Expression<Func<T, U>>> { oSortExpression },
                new List<bool> { bSortAscending },
                oConn);
        }
        public async Task<List<T>> Query<T, U>(List<Expression<Func<T, bool>>> oFilterExpressionList, List<Expression<Func<T, U>>> oSortExpressionList, List<bool> oSortAscendingList, SQLiteAsyncConnection oConn) where T : new() {
            return await this.QueryCore(oFilterExpressionList, oSortExpressionList, oSortAscendingList, oConn, true);
        }
        /// <summary>
        /// Filters are chained with Where, so every non-null filter must match. Sorts are applied
        /// in list order, and null entries in either list are skipped. With bList false, only the
        /// first row is fetched and wrapped in a one-element list. The method returns null, not an
        /// empty list, when initialization fails or any step throws.
        /// </summary>
        private async Task<List<T>> QueryCore<T, U>(List<Expression<Func<T, bool>>> oFilterExpressionList, List<Expression<Func<T, U>>> oSortExpressionList, List<bool> oSortAscendingList, SQLiteAsyncConnection oConn, bool bList) where T : new() {
            List<T> oItemList = null;
            bool bSuccess = false;
            Logger.Trace("[BaseDataModel:QueryCore]");
            try {
                Logger.Trace("[BaseDataModel:QueryCore] Get Connection");
                if(oConn == null) {
                    oConn = this.GetConnection();
                }
                if(await this.Initialize(oConn)) {
                    Logger.Trace("[BaseDataModel:QueryCore] Query...");
                    AsyncTableQuery<T> oQuery = oConn.Table<T>();
                    if(oFilterExpressionList != null) {
                        foreach (Expression<Func<T, bool>> oFilterExpression in oFilterExpressionList) {
                            if (oFilterExpression != null) {
                                oQuery = oQuery.Where(oFilterExpression);
                            }
                        }
                    }
                    if(oSortExpressionList != null) {
                        for(int iIdx = 0; iIdx < oSortExpressionList.Count; iIdx++) {
                            Expression<Func<T, U>> oSortExpression = oSortExpressionList[iIdx];
                            if (oSortExpression != null) {
                                bool bSortAscending = true;
                                try {
                                    // A sort-direction list that is null or shorter than the sort
                                    // list throws here. The catch then keeps ascending. For
                                    // example, two sorts with directions {false} give the first
                                    // sort descending and the second ascending.
                                    bSortAscending = oSortAscendingList[iIdx];
                                } catch(Exception) {
                                    //assume true
                                }
                                if (bSortAscending) {
                                    oQuery = oQuery.OrderBy(oSortExpression);
                                } else {
                                    oQuery = oQuery.OrderByDescending(oSortExpression);
                                }
                            }
                        }
                    }
                    if(bList) {
                        oItemList = await oQuery.ToListAsync();
                    } else {
                        // FirstOrDefaultAsync yields default(T) when nothing matches. That default
                        // is still added to the list, so QueryFirst receives one element and
                        // returns it.
                        T oItem = await oQuery.FirstOrDefaultAsync();
                        oItemList = new List<T>();
                        oItemList.Add(oItem);
                    }
                    Logger.Trace("[BaseDataModel:QueryCore] ...Queried");
                    bSuccess = true;
                }
            } catch(Exception e) {
                Logger.Trace("[BaseDataModel:QueryCore] EXCEPTION E=" + e.ToString());
            }
            Logger.Trace("[BaseDataModel:QueryCore] bSuccess=" + bSuccess.ToString());
            // Callers must handle null. It means the model was not initialized or the query threw,
            // whereas a successful query with no rows returns an empty list.
            return oItemList;
        }
        /// <summary>
        /// Like the Query overloads, these pass a null sort of type object, so the "first" row is
        /// whichever one the database returns first.
        /// </summary>
        public async Task<T> QueryFirst<T>(Expression<Func<T, bool>> oFilterExpression) where T : new() {
            return await this.QueryFirst<T, System.Object>(oFilterExpression, null, true, null);
        }
        public async Task<T> QueryFirst<T>(Expression<Func<T, bool>> oFilterExpression, SQLiteAsyncConnection oConn) where T : new() {
            return await this.QueryFirst<T, System.Object>(oFilterExpression, null, true, oConn);
        }
        public async Task<T> QueryFirst<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending = true) where T : new() {
            return await this.QueryFirst<T, U>(oFilterExpression, oSortExpression, bSortAscending, null);
        }
        public async Task<T> QueryFirst<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending, SQLiteAsyncConnection oConn) where T : new() {
            return await this.QueryFirst<T, U>(
                new List<Expression<Func<T, bool>>> { oFilterExpression },
                new List<Expression<Func<T, U>>> { oSortExpression },
                new List<bool> { bSortAscending },
                oConn);
        }
        /// <summary>
        /// Returns default(T), which is null for reference types, in three cases: nothing matched,
        /// the query failed, or the model was not initialized. The caller cannot tell these apart.
        /// </summary>
        public async Task<T> QueryFirst<T, U>(List<Expression<Func<T, bool>>> oFilterExpressionList, List<Expression<Func<T, U>>> oSortExpressionList, List<bool> oSortAscendingList, SQLiteAsyncConnection oConn) where T : new() {
            T oResult = default;
            Logger.Trace("[BaseDataModel:QueryFirst]");
            List<T> oItemList = await this.QueryCore(oFilterExpressionList, oSortExpressionList, oSortAscendingList, oConn, false);
            if(oItemList != null && oItemList.Count > 0) {
                oResult = oItemList[0];
            }
            Logger.Trace("[BaseDataModel:QueryFirst] Complete");
            return oResult;
        }
        /// <summary>
        /// Unlike the query methods, counting requires T to derive from BaseTable.
        /// </summary>
        public async Task<int> QueryCount<T>(Expression<Func<T, bool>> oFilterExpression) where T : BaseTable, new() {
            return await this.QueryCountCore<T>(new List<Expression<Func<T, bool>>> { oFilterExpression}, null);
        }
        public async Task<int> QueryCount<T>(List<Expression<Func<T, bool>>> oFilterExpressionList) where T : BaseTable, new() {
            return await this.QueryCountCore<T>(oFilterExpressionList, null);
        }
        /// <summary>
        /// Returns 0 on failure as well as when no rows match, because exceptions are logged and
        /// swallowed.
        /// </summary>
        private async Task<int> QueryCountCore<T>(List<Expression<Func<T, bool>>> oFilterExpressionList, SQLiteAsyncConnection oConn = null) where T : BaseTable, new() {
            int iResult = 0;
            Logger.Trace("[BaseDataModel:QueryCountCore]");
            try {
                if(oConn == null) {
                    oConn = this.GetConnection();
                }
                if(await this.Initialize(oConn)) {
                    Logger.Trace("[BaseDataModel:QueryCountCore] Initialized");
                    AsyncTableQuery<T> oQuery = oConn.Table<T>();
                    if (oFilterExpressionList != null) {
                        foreach(Expression<Func<T, bool>> oFilterExpression in oFilterExpressionList) {
                            if (oFilterExpression != null) {
                                oQuery = oQuery.Where(oFilterExpression);
                            }
                        }
                    }
                    iResult = await oQuery.CountAsync();
                }
            } catch(Exception e) {
                Logger.Trace("[BaseDataModel:QueryCountCore] EXCEPTION E=" + e.ToString());
            }
            Logger.Trace("[BaseDataModel:QueryCountCore] iResult=" + iResult.ToString());
            return iResult;
        }
        /// <summary>
        /// Passes no delete expressions, so this is a plain insert of one row inside a transaction.
        /// </summary>
        public async Task<bool> Insert<T>(T oInsert) where T : new() {
            return await this.InsertCore<T>(new List<T> { oInsert }, null, null);
        }
        /// <summary>
        /// Deletes the rows matching the expression and inserts the new row in the same
        /// transaction, giving a replace-style write.
        /// </summary>
        public async Task<bool> Insert<T>(T oInsert, Expression<Func<T, bool>> oDeleteExpression) where T : new() {
            return await this.InsertCore<T>(new List<T> { oInsert }, new List<Expression<Func<T, bool>>> { oDeleteExpression }, null);
        }
        public async Task<bool> Insert<T>(List<T> oInsertList, Expression<Func<T, bool>> oDeleteExpression) where T : new() {
            return await this.InsertCore<T>(oInsertList, new List<Expression<Func<T, bool>>> { oDeleteExpression }, null);
        }
        /// <summary>
        /// Deletes run before inserts inside one transaction. If an insert throws, the rollback
        /// also restores the deleted rows, and the catch returns false. Success compares inserts
        /// that affected one row against the full list count, and null entries are skipped but
        /// still counted. For example, three items with one null give 2 against 3, so the result is
        /// false.
        /// </summary>
        private async Task<bool> InsertCore<T>(List<T> oInsertList, List<Expression<Func<T, bool>>> oDeleteExpressionList, SQLiteAsyncConnection oConn) where T : new() {
            bool bSuccess = false;
            int iResult = 0;
            int iDeleteActualCount = 0;
            int iInsertExpectedCount = 0;
            int iInsertActualCount = 0;
            Logger.Trace("[BaseDataModel:InsertCore]");
            try {
                if(oConn == null) {
                    oConn = this.GetConnection();
                }
                if (await this.Initialize(oConn)) {
                    Logger.Trace("[BaseDataModel:InsertCore] Initialized");
                    await oConn.RunInTransactionAsync((SQLiteConnection oTran) => {
                        Logger.Trace("[BaseDataModel:InsertCore] Transaction Start");
                        DateTime oTransStart = DateTime.Now;
                        // A null or empty delete list makes this return 0 without touching the
                        // table.
                        iDeleteActualCount = DeleteWithinTransaction(oTran, oDeleteExpressionList);
                        Logger.Trace("[BaseDataModel:InsertCore] Deletes complete. iDeleteActualCount=" + iDeleteActualCount.ToString());
                        // The expected count is set only for a non-empty list, so it stays 0 for a
                        // null or empty list.
                        if(oInsertList != null && oInsertList.Count > 0) {
                            iInsertExpectedCount = oInsertList.Count;
                            Logger.Trace("[BaseDataModel:InsertCore] Prepare to insert. iInsertExpectedCount=" + iInsertExpectedCount.ToString());
                            foreach (T oInsert in oInsertList) {
                                if (oInsert != null) {
                                    Logger.Trace("[BaseDataModel:InsertCore] Insert record");
                                    iResult = oTran.Insert(oInsert);
                                    if(iResult == 1) {
                                        iInsertActualCount++;
                                    }
                                }
                            }
                        }
                        DateTime oTransEnd = DateTime.Now;
                        Logger.Trace("[BaseDataModel:InsertCore] Transaction Complete. Elapsed=" + (new TimeSpan(oTransEnd.Ticks - oTransStart.Ticks).TotalMilliseconds).ToString() + "ms");
                    });
                }
                bSuccess = iInsertActualCount == iInsertExpectedCount;
            } catch(Exception e) {
                Logger.Trace("[BaseDataModel:InsertCore] EXCEPTION E=" + e.ToString());
            }
            Logger.Trace("[BaseDataModel:InsertCore] iDeleteActualCount=" + iDeleteActualCount.ToString());
            Logger.Trace("[BaseDataModel:InsertCore] iInsertActualAcount=" + iInsertActualCount.ToString());
            Logger.Trace("[BaseDataModel:InsertCore] iInsertExpectedCount=" + iInsertExpectedCount.ToString());
            Logger.Trace("[BaseDataModel:InsertCore] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
        /// <summary>
        /// Updates at most one row: the first row matching the expression, after the action has
        /// changed it in memory.
        /// </summary>
        public async Task<bool> Update<T>(Expression<Func<T, bool>> oMatchExpression, Action<T> oUpdateAction) where T : new() {
            return await this.UpdateCore<T>(oMatchExpression, oUpdateAction, null);
        }
        /// <summary>
        /// Expects exactly one successful update when both the match expression and the action are
        /// given. If nothing matches, the actual count stays 0 against an expected 1, and the
        /// method returns false.
        /// </summary>
        private async Task<bool> UpdateCore<T>(Expression<Func<T, bool>> oMatchExpression, Action<T> oUpdateAction, SQLiteAsyncConnection oConn) where T : new() {
            bool bSuccess = false;
            int iResult = 0;
            int iUpdateExpectedCount = 0;
            int iUpdateActualCount = 0;
            Logger.Trace("[BaseDataModel:UpdateCore]");
            try {
                if (oConn == null) {
                    oConn = this.GetConnection();
                }
                if (await this.Initialize(oConn)) {
                    Logger.Trace("[BaseDataModel:UpdateCore] Initialized");
                    if (oMatchExpression != null && oUpdateAction != null) {
                        iUpdateExpectedCount = 1;
                        await oConn.RunInTransactionAsync((SQLiteConnection oTran) => {
                            Logger.Trace("[BaseDataModel:UpdateCore] Transaction Start");
                            DateTime oTransStart = DateTime.Now;
                            T oUpdate = default;
                            try {
                                // sqlite-net's Get with a predicate throws
                                // InvalidOperationException when no row matches. The catch turns
                                // that into the no-match branch.
                                oUpdate = oTran.Get<T>(oMatchExpression);
                            } catch (InvalidOperationException) {
                                oUpdate = default;
                            }
                            if (oUpdate != null) {
                                // The action changes the loaded object in place. Update then
                                // writes that whole object back, so every column is rewritten, not
                                // only the fields the action touched.
                                oUpdateAction.Invoke(oUpdate);
                                iResult = oTran.Update(oUpdate);
                                if(iResult == 1) {
                                    iUpdateActualCount++;
                                }
                            } else {
                                Logger.Trace("[BaseDataModel:UpdateCore] WARNING - No match found");
                            }
                            DateTime oTransEnd = DateTime.Now;
                            Logger.Trace("[BaseDataModel:UpdateCore] Transaction Complete. Elapsed=" + (new TimeSpan(oTransEnd.Ticks - oTransStart.Ticks).TotalMilliseconds).ToString() + "ms");
                        });
                    }
                }
                bSuccess = iUpdateActualCount == iUpdateExpectedCount;
            } catch(Exception e) {
                Logger.Trace("[BaseDataModel:UpdateCore] EXCEPTION E=" + e.ToString());
            }
            Logger.Trace("[BaseDataModel:UpdateCore] iUpdateActualCount=" + iUpdateActualCount.ToString());
            Logger.Trace("[BaseDataModel:UpdateCore] iUpdateExpectedCount=" + iUpdateExpectedCount.ToString());
            Logger.Trace("[BaseDataModel:UpdateCore] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
        /// <summary>
        /// Wraps one expression into a list. A null expression is skipped later, which deletes
        /// nothing and returns false.
        /// </summary>
        public async Task<bool> Delete<T>(Expression<Func<T, bool>> oDeleteExpression) where T: new() {
            return await this.Delete<T>(new List<Expression<Func<T, bool>>> { oDeleteExpression});
        }
        public async Task<bool> Delete<T>(List<Expression<Func<T, bool>>> oDeleteExpressionList) where T : new() {
            return await this.DeleteCore<T>(oDeleteExpressionList, null);
        }
        /// <summary>
        /// Success means at least one row was deleted, so deleting when nothing matches returns
        /// false even though nothing failed.
        /// </summary>
        private async Task<bool> DeleteCore<T>(List<Expression<Func<T, bool>>> oDeleteExpressionList, SQLiteAsyncConnection oConn) where T : new() {
            bool bSuccess = false;
            int iDeleteActualCount = 0;
            Logger.Trace("[BaseDataModel:DeleteCore]");
            try {
                if(oConn == null) {
                    oConn = this.GetConnection();
                }
                if (await this.Initialize(oConn)) {
                    Logger.Trace("[BaseDataModel:DeleteCore] Initialized");
                    // All expressions are processed in one transaction, so a thrown delete outside
                    // DeleteWithinTransaction's own catch would undo the earlier deletes.
                    await oConn.RunInTransactionAsync((SQLiteConnection oTran) => {
                        Logger.Trace("[BaseDataModel:DeleteCore] Transaction Start");
                        DateTime oTransStart = DateTime.Now;
                        iDeleteActualCount = DeleteWithinTransaction(oTran, oDeleteExpressionList);
                        Logger.Trace("[BaseDataModel:DeleteCore] Deletes complete. iDeleteActualCount=" + iDeleteActualCount.ToString());
                        DateTime oTransEnd = DateTime.Now;
                        Logger.Trace("[BaseDataModel:DeleteCore] Transaction Complete. Elapsed=" + (new TimeSpan(oTransEnd.Ticks - oTransStart.Ticks).TotalMilliseconds).ToString() + "ms");
                    });
                }
                bSuccess = iDeleteActualCount > 0;
            } catch(Exception e) {
                Logger.Trace("[BaseDataModel:DeleteCore] EXCEPTION E=" + e.ToString());
            }
            Logger.Trace("[BaseDataModel:DeleteCore] iDeleteActualCount=" + iDeleteActualCount.ToString());
            Logger.Trace("[BaseDataModel:DeleteCore] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
        /// <summary>
        /// Must run inside an existing transaction, and both InsertCore and DeleteCore call it from
        /// their transaction lambdas. Each expression is queried on its own and its rows are
        /// deleted one at a time. Exceptions are logged and the count so far is returned, so the
        /// surrounding transaction continues instead of rolling back.
        /// </summary>
        private int DeleteWithinTransaction<T>(SQLiteConnection oTran, List<Expression<Func<T, bool>>> oDeleteExpressionList) where T : new() {
            int iDeleteExpectedCount = 0;
            int iDeleteActualCount = 0;
            Logger.Trace("[BaseDataModel:DeleteWithinTransaction]");
            try {
                if(oDeleteExpressionList != null && oDeleteExpressionList.Count > 0) {
                    foreach (Expression<Func<T, bool>> oDeleteExpression in oDeleteExpressionList) {
                        if (oDeleteExpression != null) {
                            // The query runs when it is enumerated below, after the earlier
                            // expressions' deletes. A row matching two expressions is therefore
                            // found and counted only once.
                            TableQuery<T> oDeleteList = oTran.Table<T>().Where(oDeleteExpression);
                            if (oDeleteList != null) {
                                foreach (T oDelete in oDeleteList) {
                                    // The expected count includes null rows and is only logged.
                                    // Callers see just the actual count.
                                    iDeleteExpectedCount++;
                                    if (oDelete != null) {
                                        Logger.Trace("[BaseDataModel:DeleteWithinTransaction] Delete record");
                                        // Delete removes the row by its primary key and returns
                                        // the number of rows affected. Only a result of exactly 1
                                        // counts as a success.
                                        if (oTran.Delete(oDelete) == 1) {
                                            iDeleteActualCount++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } catch(Exception e) {
                Logger.Trace("[BaseDataModel:DeleteWithinTransaction] EXCEPTION E=" + e.ToString());
            }
            Logger.Trace("[BaseDataModel:DeleteWithinTransaction] iDeleteExpectedCount=" + iDeleteExpectedCount.ToString());
            Logger.Trace("[BaseDataModel:DeleteWithinTransaction] iDeleteActualCount=" + iDeleteActualCount.ToString());
            return iDeleteActualCount;
        }
        public override string ToString() {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(this);
        }
    }
}
