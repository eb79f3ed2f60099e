/*
 * Categories for app events, numbered in steps of ten from 10; no category has value zero.
 */
namespace QuameFen.Shared.Core.Database.Common.AppEvents
{
    public enum AppEventCategoryType
    {
        CloudStorage = 10, 
        Communication = 20, 
        Database = 30,
        General = 40,
        Location = 50, 
        Session = 60
    };
}
