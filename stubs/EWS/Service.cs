// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data),
// written from the calls of ExchangeSync (001) and its administration program (004).
// This file: the service object, credentials, mailbox and id types, and the exceptions.
// ExchangeService reaches no server. Its Url must be a file: URL naming an existing folder; every
// mailbox is one XML file in that folder (see Store.cs). Any other Url, or a missing folder, fails
// each request the way an unreachable server does (ServiceRequestException wrapping a
// WebException with the name-resolution text the callers look for). Credentials are not checked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Microsoft.Exchange.WebServices.Data
{
    public class ExchangeService
    {
        public ExchangeService() : this(ExchangeVersion.Exchange2010_SP2) { }
        public ExchangeService(ExchangeVersion requestedServerVersion) { RequestedServerVersion = requestedServerVersion; }

        public ExchangeVersion RequestedServerVersion { get; private set; }
        public Uri Url { get; set; }
        public ExchangeCredentials Credentials { get; set; }
        public bool UseDefaultCredentials { get; set; }
        public ImpersonatedUserId ImpersonatedUserId { get; set; }
        public IDictionary<string, string> HttpHeaders { get; } = new Dictionary<string, string>();

        /// <summary>The folder holding the mailbox files; anything else behaves as an unreachable server.</summary>
        internal string StoreFolder()
        {
            // A null Url fails here as an unreachable server named by an empty string. The EWS
            // Managed API instead throws ServiceLocalException when Url has not been set.
            if (Url != null && Url.IsFile && System.IO.Directory.Exists(Url.LocalPath)) return Url.LocalPath;
            string name = Url == null ? string.Empty : (Url.IsFile ? Url.LocalPath : Url.Host);
            var web = new WebException("Der Remotename konnte nicht aufgelöst werden: '" + name + "'", WebExceptionStatus.NameResolutionFailure);
            throw new ServiceRequestException("The request failed. " + web.Message, web);
        }

        /// <summary>Mailbox of requests that name none: the impersonated address, else the credentials' user.</summary>
        internal string DefaultMailbox()
        {
            if (ImpersonatedUserId != null && !string.IsNullOrEmpty(ImpersonatedUserId.Id)) return ImpersonatedUserId.Id;
            // With default credentials, the mailbox here is the local login name rather than an
            // SMTP address, so that name also names the mailbox file. Exchange instead opens the
            // mailbox of the account that logged on.
            string user = UseDefaultCredentials ? Environment.UserName : (Credentials as WebCredentials)?.UserName(Url);
            if (string.IsNullOrEmpty(user))
                throw new ServiceResponseException(ServiceError.ErrorNonExistentMailbox, "Es ist kein Postfach angegeben (weder Impersonation noch Benutzer).");
            return user;
        }

        public FindItemsResults<Item> FindItems(FolderId parentFolderId, SearchFilter searchFilter, ViewBase view)
        {
            var set = view.PropertySet ?? new PropertySet(BasePropertySet.FirstClassProperties);
            if (set.Contains(ItemSchema.Body))
                throw new ServiceValidationException("Die Eigenschaft Body kann in FindItems nicht abgefragt werden.");
            using (var mbx = Store.Open(this, parentFolderId))
            {
                var folder = mbx.Folder(parentFolderId);
                var hits = folder.Elements(Store.ItemTag).Where(el => searchFilter == null || searchFilter.Matches(d => Store.ServerValue(el, d))).ToList();
                var page = Paged(hits, view as PagedView, out bool more, out int? next);
                var result = new FindItemsResults<Item>(hits.Count, more, next);
                foreach (var el in page)
                {
                    var item = Item.Create(this, el.Attribute("Type")?.Value);
                    item.FillFrom(el, Store.ItemIdOf(mbx, el), set, true);
                    result.Items.Add(item);
                }
                mbx.Commit();
                return result;
            }
        }

        public FindFoldersResults FindFolders(WellKnownFolderName parentFolderName, FolderView view) { return FindFolders(new FolderId(parentFolderName), null, view); }
        public FindFoldersResults FindFolders(WellKnownFolderName parentFolderName, SearchFilter searchFilter, FolderView view) { return FindFolders(new FolderId(parentFolderName), searchFilter, view); }
        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view) { return FindFolders(parentFolderId, null, view); }

        public FindFoldersResults FindFolders(FolderId parentFolderId, SearchFilter searchFilter, FolderView view)
        {
            var set = view.PropertySet ?? new PropertySet(BasePropertySet.FirstClassProperties);
            using (var mbx = Store.Open(this, parentFolderId))
            {
                var parent = mbx.Folder(parentFolderId);
                var all = view.Traversal == FolderTraversal.Deep ? parent.Descendants(Store.FolderTag) : parent.Elements(Store.FolderTag);
                var hits = all.Where(el => searchFilter == null || searchFilter.Matches(d => Store.ServerValue(el, d))).ToList();
                var page = Paged(hits, view, out bool more, out int? next);
                var result = new FindFoldersResults(hits.Count, more, next);
                foreach (var el in page)
                {
                    var folder = Folder.Create(this, el);
                    folder.FillFrom(el, Store.FolderIdOf(mbx, el), set, false);
                    result.Folders.Add(folder);
                }
                mbx.Commit();
                return result;
            }
        }

        /// <summary>
        /// In this stub the method returns nothing, and the items load one at a time, so the first
        /// failing item throws and the rest stay unloaded. The EWS Managed API returns a
        /// ServiceResponseCollection with one response per item.
        /// </summary>
        public void LoadPropertiesForItems(IEnumerable<Item> items, PropertySet propertySet)
        {
            foreach (var item in items.ToList()) item.Load(propertySet);
        }

        /// <summary>Deletes each item; ids that no longer exist are skipped, as a batch reply would list them.</summary>
        public void DeleteItems(IEnumerable<ItemId> itemIds, DeleteMode deleteMode, SendCancellationsMode? sendCancellationsMode, AffectedTaskOccurrence? affectedTaskOccurrences)
        {
            // In this stub the method returns nothing, and any error other than a missing item (a
            // malformed id, for example) throws and stops the loop. The EWS Managed API returns a
            // ServiceResponseCollection that reports each id's result instead.
            foreach (var id in itemIds.ToList())
            {
                try { Store.DeleteItem(this, id, deleteMode); }
                catch (ServiceResponseException ex) when (ex.ErrorCode == ServiceError.ErrorItemNotFound) { }
            }
        }

        private static List<T> Paged<T>(List<T> hits, PagedView view, out bool more, out int? next)
        {
            int offset = Math.Max(0, view?.Offset ?? 0);
            int size = view == null ? int.MaxValue : Math.Max(0, view.PageSize);
            var page = hits.Skip(offset).Take(size).ToList();
            more = offset + page.Count < hits.Count;
            next = more ? offset + page.Count : (int?)null;
            return page;
        }
    }

    public abstract class ExchangeCredentials
    {
        public static implicit operator ExchangeCredentials(NetworkCredential credentials) { return new WebCredentials(credentials); }
    }

    public sealed class WebCredentials : ExchangeCredentials
    {
        public WebCredentials() : this(CredentialCache.DefaultCredentials) { }
        public WebCredentials(string username, string password) : this(new NetworkCredential(username, password)) { }
        public WebCredentials(string username, string password, string domain) : this(new NetworkCredential(username, password, domain)) { }
        public WebCredentials(ICredentials credentials) { Credentials = credentials; }

        public ICredentials Credentials { get; private set; }

        internal string UserName(Uri url)
        {
            var nc = Credentials as NetworkCredential ?? Credentials?.GetCredential(url ?? new Uri("http://localhost/"), "Basic");
            return nc?.UserName;
        }
    }

    /// <summary>Bearer token of the Office 365 path; that path only reaches https URLs, which are unreachable here.</summary>
    public sealed class OAuthCredentials : ExchangeCredentials
    {
        public OAuthCredentials(string token) { Token = token; }
        public string Token { get; private set; }
    }

    public class ImpersonatedUserId
    {
        public ImpersonatedUserId(ConnectingIdType idType, string id) { IdType = idType; Id = id; }
        public ConnectingIdType IdType { get; set; }
        public string Id { get; set; }
    }

    public class Mailbox
    {
        public Mailbox(string smtpAddress) { Address = smtpAddress; }
        public string Address { get; set; }
        public bool IsValid { get { return !string.IsNullOrEmpty(Address); } }
        public override string ToString() { return Address ?? string.Empty; }
        public override bool Equals(object obj) { return obj is Mailbox m && string.Equals(m.Address, Address, StringComparison.OrdinalIgnoreCase); }
        public override int GetHashCode() { return (Address ?? string.Empty).ToLowerInvariant().GetHashCode(); }
    }

    /// <summary>Id of an item or folder. UniqueId is the base64 text that Store.cs builds (see there).</summary>
    public abstract class ServiceId
    {
        protected ServiceId() { }
        protected ServiceId(string uniqueId) { UniqueId = uniqueId; }
        public string UniqueId { get; set; }
        public override string ToString() { return UniqueId ?? string.Empty; }
        public override bool Equals(object obj) { return obj is ServiceId s && obj.GetType() == GetType() && string.Equals(s.ToString(), ToString()); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
    }

    public class ItemId : ServiceId
    {
        public ItemId(string uniqueId) : base(uniqueId) { }
        public static implicit operator ItemId(string uniqueId) { return new ItemId(uniqueId); }
    }

    public class FolderId : ServiceId
    {
        public FolderId(string uniqueId) : base(uniqueId) { }
        public FolderId(WellKnownFolderName folderName) { FolderName = folderName; }
        public FolderId(WellKnownFolderName folderName, Mailbox mailbox) { FolderName = folderName; Mailbox = mailbox; }

        public WellKnownFolderName? FolderName { get; private set; }
        public Mailbox Mailbox { get; internal set; }

        public override string ToString() { return FolderName.HasValue ? FolderName.Value.ToString() : base.ToString(); }
        public override bool Equals(object obj)
        {
            return obj is FolderId f && f.FolderName == FolderName && string.Equals(f.UniqueId, UniqueId)
                && (!FolderName.HasValue || Equals(f.Mailbox, Mailbox));
        }
        public override int GetHashCode() { return ToString().GetHashCode(); }
        public static implicit operator FolderId(string uniqueId) { return new FolderId(uniqueId); }
    }

    public class ServiceLocalException : Exception
    {
        public ServiceLocalException() { }
        public ServiceLocalException(string message) : base(message) { }
        public ServiceLocalException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ServiceValidationException : ServiceLocalException
    {
        public ServiceValidationException() { }
        public ServiceValidationException(string message) : base(message) { }
    }

    public class ServiceVersionException : ServiceLocalException
    {
        public ServiceVersionException() { }
        public ServiceVersionException(string message) : base(message) { }
    }

    /// <summary>Thrown when a property is read that was not loaded, or that was asked for but the item does not carry.</summary>
    public class ServiceObjectPropertyException : ServiceLocalException
    {
        public ServiceObjectPropertyException() { }
        public ServiceObjectPropertyException(string message, PropertyDefinitionBase propertyDefinition) : base(message) { PropertyDefinition = propertyDefinition; }
        public PropertyDefinitionBase PropertyDefinition { get; private set; }
    }

    public class ServiceRemoteException : Exception
    {
        public ServiceRemoteException() { }
        public ServiceRemoteException(string message) : base(message) { }
        public ServiceRemoteException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ServiceRequestException : ServiceRemoteException
    {
        public ServiceRequestException() { }
        public ServiceRequestException(string message) : base(message) { }
        public ServiceRequestException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ServiceResponseException : ServiceRemoteException
    {
        /// <summary>
        /// In this stub the exception holds only an error code and a message. The EWS Managed API's
        /// ServiceResponseException also exposes the whole ServiceResponse through its Response
        /// property.
        /// </summary>
        public ServiceResponseException(ServiceError errorCode, string message) : base(message) { ErrorCode = errorCode; }
        public ServiceError ErrorCode { get; private set; }
    }
}
