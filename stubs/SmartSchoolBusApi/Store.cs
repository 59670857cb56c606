// Stand-in for the school-bus service's backend, not the real one: its data, kept in memory and loaded
// from seed.json at each start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBusApi
{
    public class User
    {
        public int Id { get; set; }
        public string Phone { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string Avatar { get; set; }
        public string FullName => Name + " " + Surname;
    }

    public class Student
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string StudentNo { get; set; }
        public int? ClassId { get; set; }
        public string ClassInformation { get; set; }
        public int SchoolId { get; set; }
        public int ParentId { get; set; }
        public string Photo { get; set; }
        public int MorningBusId { get; set; }
        public int EveningBusId { get; set; }
        /// <summary>Order (from 1) of the child's stop on each bus.</summary>
        public int MorningStop { get; set; }
        public int EveningStop { get; set; }
    }

    public class Bus
    {
        public int Id { get; set; }
        public string No { get; set; }
        public string Name { get; set; }
        public string PlateNumber { get; set; }
        public string Photo { get; set; }
        public EDirection Direction { get; set; }
        public GetSchoolBusInfoServiceBusStaff Driver { get; set; }
        public GetSchoolBusInfoServiceBusStaff Hostess { get; set; }
        /// <summary>In travel order; the school is not one of them.</summary>
        public LocationDTO[] Stops { get; set; }
    }

    public class TrustLink
    {
        public int StudentId { get; set; }
        public int UserId { get; set; }
        public bool CanPickAllTime { get; set; }
    }

    public class AssignedDay
    {
        public int UserId { get; set; }
        public int StudentId { get; set; }
        /// <summary>Seed only: school days from the start day.</summary>
        public int Day { get; set; }
        public DateTime Date { get; set; }
        public LocationDTO Location { get; set; }
        public string Detail { get; set; }
        public int ChangeRequestId { get; set; }
    }

    public class ChangeRequest
    {
        public int Id { get; set; }
        public int StudentId { get; set; }
        public EChangeRequest Type { get; set; }
        public EApprovementStatus Status { get; set; }
        public string Title { get; set; }
        public string Context { get; set; }
        /// <summary>Seed only: school days from the start day, and hours before the start.</summary>
        public int Day { get; set; }
        public int AgeHours { get; set; }
        public DateTime RequestedDate { get; set; }
        public DateTime CreatedOn { get; set; }
        public int TrustedPersonId { get; set; }
        public LocationDTO RequestedLocation { get; set; }
        public LocationDTO OfferedLocation { get; set; }

        /// <summary>Whether it still has its effect (it was neither cancelled nor rejected).</summary>
        public bool IsLive => Status != EApprovementStatus.CANCELLED && Status != EApprovementStatus.REJECTED;
    }

    public class Message
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public bool IsRead { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        /// <summary>Seed only: hours before the start.</summary>
        public int AgeHours { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    public class Place
    {
        public string PlaceId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Device
    {
        public int UserId { get; set; }
        public string DeviceIdentifier { get; set; }
        public string PushNotificationIdentifier { get; set; }
        public EMobileOperationSystem? OperatingSystem { get; set; }
        public string Language { get; set; }
        public DateTime SavedOn { get; set; }
    }

    public class SmsCode
    {
        public string Phone { get; set; }
        public string Code { get; set; }
        public DateTime ExpiresAt { get; set; }
    }

    /// <summary>
    /// Everything the stand-in knows. Handlers lock the store, so one request changes it at a time.
    /// </summary>
    public class Store
    {
        /// <summary>How long an SMS code is good for; the setting SmsCodeSeconds, 180 by default.</summary>
        public int SmsCodeSeconds { get; set; } = 180;
        public List<User> Users { get; set; } = new List<User>();
        public List<SchoolInfoDTO> Schools { get; set; } = new List<SchoolInfoDTO>();
        public GetSchoolBusInfoCompany Company { get; set; }
        public List<Bus> Buses { get; set; } = new List<Bus>();
        public List<Student> Students { get; set; } = new List<Student>();
        public List<TrustLink> TrustLinks { get; set; } = new List<TrustLink>();
        public List<AssignedDay> AssignedDays { get; set; } = new List<AssignedDay>();
        public List<ChangeRequest> ChangeRequests { get; set; } = new List<ChangeRequest>();
        public List<Message> Messages { get; set; } = new List<Message>();
        public List<Place> Places { get; set; } = new List<Place>();

        [JsonIgnore] public List<Device> Devices { get; } = new List<Device>();
        [JsonIgnore] public List<SmsCode> Outbox { get; } = new List<SmsCode>();
        /// <summary>Bearer token → user id (0 for the anonymous client).</summary>
        [JsonIgnore] public Dictionary<string, int> Tokens { get; } = new Dictionary<string, int>();
        /// <summary>Uploaded pictures by file name.</summary>
        [JsonIgnore] public Dictionary<string, (byte[] Bytes, string MimeType)> Files { get; } = new Dictionary<string, (byte[], string)>();
        [JsonIgnore] public int FileCounter { get; set; }

        public static Store Load()
        {
            var store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            DateTime now = DateTime.Now;
            foreach (var request in store.ChangeRequests)
            {
                request.RequestedDate = SchoolDay(request.Day);
                request.CreatedOn = Seconds(now.AddHours(-request.AgeHours));
            }
            foreach (var day in store.AssignedDays)
            {
                day.Date = SchoolDay(day.Day);
            }
            foreach (var message in store.Messages)
            {
                message.CreatedOn = Seconds(now.AddHours(-message.AgeHours));
            }
            return store;
        }

        /// <summary>The n-th weekday after today (today itself for 0).</summary>
        public static DateTime SchoolDay(int n)
        {
            DateTime day = Seconds(DateTime.Today);
            while (n > 0)
            {
                day = day.AddDays(1);
                if (day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
                {
                    n--;
                }
            }
            return day;
        }

        /// <summary>
        /// Drops the milliseconds (the app sends dates back to the second) and the kind: times go out
        /// as the service's local time, without an offset.
        /// </summary>
        public static DateTime Seconds(DateTime time) => new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Unspecified);

        /// <summary>The phone as the app writes it: its last ten digits.</summary>
        public static string NormalizePhone(string phone)
        {
            string digits = new string((phone ?? "").Where(char.IsDigit).ToArray());
            return digits.Length > 10 ? digits.Substring(digits.Length - 10) : digits;
        }

        public User UserByPhone(string phone)
        {
            string normalized = NormalizePhone(phone);
            return normalized.Length == 0 ? null : Users.FirstOrDefault(u => u.Phone == normalized);
        }

        public User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);

        public Student StudentById(int id) => Students.FirstOrDefault(s => s.Id == id);

        public TrustLink Link(int studentId, int userId) => TrustLinks.FirstOrDefault(l => l.StudentId == studentId && l.UserId == userId);

        public void AddMessage(int userId, string title, string body)
        {
            Messages.Add(new Message
            {
                Id = Messages.Count == 0 ? 1 : Messages.Max(m => m.Id) + 1,
                UserId = userId,
                Title = title,
                Body = body,
                CreatedOn = Seconds(DateTime.Now)
            });
        }
    }
}
