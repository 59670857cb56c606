/*
 * Reads the device contacts' names and phone numbers into EmergencyPersonCO objects, each marked
 * as not saved. The query runs on a task that starts when the service object is created.
 * ReadContacts returns that same task every time, so all callers share one result list that is
 * read once.
 */
using Android.Content;
using Android.Database;
using Android.Net;
using Android.Provider;
using SmartSchoolBusMobile.Interfaces;
using SmartSchoolBusMobile.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(SmartSchoolBusMobile.Droid.DependencyService.ReadContactsDependencyService))]

namespace SmartSchoolBusMobile.Droid.DependencyService
{
    public class ReadContactsDependencyService : IReadContactsDependencyService
    {
        private Task<List<EmergencyPersonCO>> ReadContactsTask = Task.Factory.StartNew<List<EmergencyPersonCO>>(() =>
        {
            Context context = Forms.Context;
            // Querying the phone data table gives one row per phone number, so a contact with two
            // numbers yields two entries with the same name.
            Android.Net.Uri uri = ContactsContract.CommonDataKinds.Phone.ContentUri;
            string[] projection = { 
                                    ContactsContract.Contacts.InterfaceConsts.Id, 
                                    ContactsContract.Contacts.InterfaceConsts.DisplayName,
                                    ContactsContract.CommonDataKinds.Phone.Number
                                  };
            ICursor cursor = context.ContentResolver.Query(
                                uri, projection,
                                null, null, null);

            List<EmergencyPersonCO> emergencyPersonList = new List<EmergencyPersonCO>();

            // MoveToFirst is false when there are no rows, and the task then returns an empty
            // list.
            if (cursor.MoveToFirst())
            {
                do
                {
                    EmergencyPersonCO emergencyPersonCO = new EmergencyPersonCO()
                    {
                        Name = cursor.GetString(cursor.GetColumnIndex(projection[1])),
                        PhoneNumber = cursor.GetString(cursor.GetColumnIndex(projection[2])),
                        IsSaved = false
                    };
                    emergencyPersonList.Add(emergencyPersonCO);

                } while (cursor.MoveToNext());
            }
            cursor.Close();
            return emergencyPersonList;
        });

        public Task<List<EmergencyPersonCO>> ReadContacts()
        {
            return ReadContactsTask;
        }
    }
}
