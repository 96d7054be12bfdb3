/*
 * Holds the settings of one Exchange Web Services connection, loads and saves them in the
 * application's option store under keys that end in a connection index, and checks them by
 * building a service. GetValues reads the options, may replace the login with the separately set
 * EWS user, and by default runs CheckWebServiceSettings. SetValues writes every persisted field
 * back. CheckWebServiceSettings first checks that the required fields are filled, then configures
 * the shared static EwsProxyFactory and creates the ExchangeService exposed as EWSRR. Its outcome
 * is left in ConnectionSuccessed and a German, user-facing ConnectionError text rather than
 * thrown.
 */
using System;
using Microsoft.Exchange.WebServices.Data;
using System.Net;

using System.Windows.Forms;

using Shared.BL.SOLLETOR;

using ExchangeSync.Exchange;
using ExchangeSync.Common.Extensions;


namespace ExchangeSync.BL
{
    #region EWS_Service
    /// <summary>
    /// The state is plain mutable fields; only GetValues resets HasChanges, so callers set it
    /// themselves and call SetValues to persist.
    /// </summary>
    public class BLServiceSettings
    {
    #region Consts
        /// <summary>
        /// Option key prefixes; the connection index is appended, so connection 0's URL is stored
        /// under EWSConnectionURL0.
        /// </summary>
        public const String    EWS_CONNECTION_NAME = "EWSConnectionName";
        public const String    EWS_CONNECTION_URL = "EWSConnectionURL";
        public const String    EWS_USER_PASSWORD = "EWSUserPassword";
        public const String    EWS_USER_LOGINNAME = "EWSUserLoginname";
        public const String    EWS_CONNECTION_DOMAIN = "EWSConnectionDomain";
        public const String    EWS_IGNORE_DOMAIN = "EWSIgnoreDomain";
        public const String    EWS_IGNORE_CERTIFICATE = "EWSIgnoreCertificate";
        public const String    EWS_USE_IMPERSONATE = "EWSUseImpersonate";


        /// <summary>
        /// Keys for the app sign-in values; GetValues and SetValues pass these, like the technical
        /// user's password, through BLCrypt.Krypt.
        /// </summary>
        public const String    EWS_APP_ID= "EWSAppId";
        public const String    EWS_TENANT_ID = "EWSTenantId";
        public const String    EWS_CLIENT_SECRET = "EWSClientSecret";
    #endregion
    #region Properties

        /// <summary>
        /// Empty, or the German report built by CheckWebServiceSettings; there is no setter, so
        /// only that method changes it.
        /// </summary>
        public String ConnectionError
        {
            get { return( connectionError ); }
        }
        /// <summary>
        /// Publicly settable, but CheckWebServiceSettings resets it to false on entry and
        /// recomputes it at the end.
        /// </summary>
        public bool ConnectionSuccessed
        {
            get { return( connectionSuccessed ); }
            set { connectionSuccessed = value; }
        }
        /// <summary>
        /// Null until a check reaches CreateExchangeService, replaced on each such run, and kept
        /// unchanged if the factory throws first.
        /// </summary>
        public ExchangeService EWSRR
        {
            get { return( eWSRR ); }
            set { eWSRR = value; }
        }

        public bool HasChanges
        {
            get { return hasChanges; }
            set { hasChanges = value; }
        }

        public bool IgnoreCertificate
        {
            get { return ignoreCertificate; }
            set { ignoreCertificate = value; }
        }

        public bool IgnoreDomain
        {
            get { return ignoreDomain; }
            set { ignoreDomain = value; }
        }
        /// <summary>
        /// The Tu values are the technical user whose login the connection check sends; TuMail is
        /// the SMTP address impersonated when UseImpersonate is true.
        /// </summary>
        public String TuDomain
        {
            get { return tuDomain; }
            set { tuDomain = value; }
        }
        public String TuName
        {
            get { return tuName; }
            set { tuName = value; }
        }
        public String TuPassword
        {
            get { return tuPassword; }
            set { tuPassword = value; }
        }
        public String TuMail
        {
            get { return tuMail; }
            set { tuMail = value; }
        }

        /// <summary>
        /// Username für den Impersonationszugriff
        /// </summary>
        public String EWSUserName
        {
            get { return ewsUserName; }
            set { ewsUserName = value; }
        }
        /// <summary>
        /// Passwort für den Impersonationszugriff
        /// </summary>
        public String EWSUserPassword
        {
            get { return ewsUserPassword; }
            set { ewsUserPassword = value; }
        }
        public String URL
        {
            get { return url; }
            set { url = value; }
        }
        public String ConnectionName
        {
            get { return connectionName; }
            set { connectionName = value; }
        }

        /// <summary>
        /// Defaults to true; when false, GetValues replaces the technical login with EWSUserName
        /// and EWSUserPassword, and the check gives EWSRR those credentials instead of
        /// impersonation.
        /// </summary>
        public bool UseImpersonate
        {
            get { return useImpersonate; }
            set { useImpersonate = value; }
        }

        /// <summary>
        /// Handed unchanged to EwsProxyFactory together with TenantId and ClientSecret before the
        /// service is built.
        /// </summary>
        public String ClientAppId
        {
            get { return clientAppId; }
            set { clientAppId = value; }
        }
        public String TenantId
        {
            get { return tenantId; }
            set { tenantId = value; }
        }
        public String ClientSecret
        {
            get { return clientSecret; }
            set { clientSecret = value; }
        }
    #endregion Properties
    #region Fields

        // set from the test
        private bool connectionSuccessed;
        // set from the test
        private String connectionError;

        private ExchangeService eWSRR;
        private bool hasChanges;
        private bool ignoreCertificate;
        private bool ignoreDomain;
        private String tuName;
        private String tuPassword;
        /// <summary>
        /// Neither loaded nor saved by GetValues or SetValues and not set by the constructor, so
        /// they stay null until a caller assigns them.
        /// </summary>
        private String ewsUserName;
        private String ewsUserPassword;
        private String tuDomain;
        private String tuMail;
        private String url;
        private String connectionName;
        private bool useImpersonate;

        // office365
        private String clientAppId;
        private String tenantId;
        private String clientSecret;

    #endregion Fields

        /// <summary>
        /// Starts with empty strings rather than null, so the IsNullOrEmpty checks and string
        /// concatenations work before any load; impersonation is on by default.
        /// </summary>
        public BLServiceSettings()
            : base()
        {
            connectionName = String.Empty;
            url = String.Empty;
            tuName = String.Empty;
            tuPassword = String.Empty;
            tuDomain = String.Empty;
            tuMail = String.Empty;
            ignoreCertificate = false;
            ignoreDomain = false;
            useImpersonate = true;
            connectionSuccessed = false;
            connectionError = String.Empty;
            hasChanges = false;

            // office365
            clientAppId = String.Empty;
            tenantId = String.Empty;
            clientSecret = String.Empty;
        }

        /// <summary>
        /// Validates first and contacts the server only when every required field is present; every
        /// failure becomes text in connectionError and is never thrown to the caller.
        /// </summary>
        public void CheckWebServiceSettings()
        {
            connectionError = String.Empty;
            connectionSuccessed = false;

            //BEGIN TEST

            if (String.IsNullOrEmpty(url))
            {
                connectionError += "\t- Die URL unter der der Exchange-Server/WebService zu erreichen ist fehlt" + "\n";
            }

            // The domain is required unless IgnoreDomain is set.
            if (!ignoreDomain & String.IsNullOrEmpty(tuDomain))
            {
                connectionError += "\t- Domäne fehlt" + "\n";
            }

            if (String.IsNullOrEmpty(tuName))
            {
                connectionError += "\t- Benutzerdaten des technischen Users sind unvollständig" + "\n";
                connectionError += "\t- Name fehlt" + "\n";
            }

            if (string.IsNullOrEmpty(tuPassword))
            {
                // An empty password is accepted only when the URL starts with
                // EwsProxyFactory.Ews365Url and impersonation is on; the same empty password with
                // useImpersonate false yields "Passwort fehlt".
                if (string.IsNullOrEmpty(url) || !url.StartsWith(EwsProxyFactory.Ews365Url) || !useImpersonate)  // only office365 can handle empty tu-password with useImpersonate!
                {
                    // Adds the "incomplete" line only when the name check above has not already
                    // added it.
                    if (!string.IsNullOrEmpty(tuName)) connectionError += "\t- Benutzerdaten des technischen Users sind unvollständig" + "\n";
                    connectionError += "\t- Passwort fehlt" + "\n";
                }
            }

            // Any validation message gets a heading and skips the server test, so
            // connectionSuccessed stays false.
            if (!string.IsNullOrEmpty(connectionError))
            {
                // Error found...
                // test stopped
                connectionError = "Verbindung mit Webservice/Exchange" + "\n" + "\n" + connectionError;
            }
            else
            {
                // perform test request to exchange
                try
                {
                    // The factory is configured through static members, so these values are shared
                    // across callers and must all be set before CreateExchangeService reads them.
                    EwsProxyFactory.RequestedExchangeVersion = ExchangeVersion.Exchange2007_SP1;
                    EwsProxyFactory.AllowAutodiscoverRedirect = false;
                    // TU auth mode
                    EwsProxyFactory.UseDefaultCredentials = false;
                    // The test call always runs with the technical user's login, even when
                    // impersonation is off.
                    EwsProxyFactory.ServiceCredential = new System.Net.NetworkCredential(tuName, tuPassword, tuDomain);
                    EwsProxyFactory.EwsUrl = new System.Uri(url);
                    // our additonal ClientAppId (Deployed Azure Function App ID)
                    EwsProxyFactory.ClientAppId = ClientAppId;
                    EwsProxyFactory.TenantId = TenantId;
                    EwsProxyFactory.ClientSecret = ClientSecret;
                    EwsProxyFactory.ImpersonateUsed = UseImpersonate;

                    EWSRR = EwsProxyFactory.CreateExchangeService();
                    // Plain credentials are proved with a real test request; when the factory
                    // produced OAuth credentials, a non-empty ApiAccessToken counts as proof
                    // instead, and a missing one is raised as ServiceRequestException so the first
                    // catch reports it.
                    if (EwsProxyFactory.ServiceOAuthCredentials == null)
                        EWSRR.TestExchangeService(); // test this object
                    else if (string.IsNullOrEmpty(EwsProxyFactory.ApiAccessToken))
                         throw new ServiceRequestException("Token konnte nicht ermittelt werden!");

                    // Only after the test does the service get its working identity: explicit EWS
                    // user credentials, or impersonation of TuMail by SMTP address.
                    if (!useImpersonate)
                    {
                        EWSRR.Credentials = new WebCredentials(ewsUserName, ewsUserPassword, tuDomain);
                    }
                    else
                    {
                        EWSRR.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, tuMail);
                    }

                    connectionSuccessed = true;
                }
                catch (ServiceRequestException ex)
                {
                    // Errors are classified by searching the exception text: an HTTP 401 gives the
                    // wrong-credentials message, an unresolved host name (German framework text)
                    // gives the unreachable-server message, and anything else appends the full
                    // exception text.
                    if (ex.ToString().Contains("(401)"))
                    {
                        connectionError += "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:" + "\n";
                        connectionError += "\n" + "Anmeldedaten sind nicht Korrekt, Zugriff wurde verweigert" + "\n";
                    }
                    else
                    if (ex.ToString().Contains("The request failed. Der Remotename konnte nicht aufgelöst werden:"))
                    {
                        connectionError += "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:" + "\n";
                        connectionError += "\n" + "der Server bzw. WebService konnte unter der angegebenen URL nicht erreicht werden" + "\n";
                    }
                    else
                    {
                        connectionError += "Folgender Fehler ist aufgetreten:" + "\n";
                        connectionError += ex.ToString();
                    }
                }
                catch (WebException webEx)
                {
                    connectionError += "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:" + "\n";
                    connectionError += "\n" + webEx.Message.ToString() + "\n";
                }
                catch (ServiceResponseException ex)
                {
                    // Subscription errors mean the server answered, so they count as success:
                    // nothing is appended and the final line sets connectionSuccessed to true. An
                    // error code of 0 also appends nothing.
                    if (ex.ErrorCode == ServiceError.ErrorInvalidSubscription || ex.ErrorCode == ServiceError.ErrorInvalidSubscriptionRequest)
                    {
                        connectionSuccessed = true;
                    }
                    else
                    if (ex.ErrorCode != 0)
                    {
                        connectionError += "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:" + "\n";
                        connectionError += "\n" + ex.Message.ToString() + "\nEvtl. fehlt dem technischen Benutzer die Berechtigung auf die Mailkonten zuzugreifen!\n" +
                                            "FehlerCode:" + "\n" + ex.ErrorCode.ToString();

                        connectionSuccessed = false;
                    }
                }
                catch (Exception ex)
                {
                    connectionError += "Folgende/r Fehler ist/sind bei der Verbindung mit dem Webservice aufgetreten:" + "\n";
                    connectionError += "\n" + ex.Message.ToString() + "\n";
                }
                // Without impersonation the messages refer to the plain user, so "Benutzerdaten
                // des technischen Users" becomes "Benutzerdaten des Users".
                if (!useImpersonate) connectionError = connectionError.Replace(" technischen", string.Empty);
                // Decides the result: success exactly when no message was collected, overriding
                // the assignments made inside the try and catches.
                connectionSuccessed = String.IsNullOrEmpty(connectionError);
            }
        }

        /// <summary>
        /// Reads connection EWSConnectionIndex from the options; with index 1 the URL comes from
        /// "EWSConnectionURL1". String options are requested with a null default, not the
        /// constructor's empty strings.
        /// </summary>
        public void GetValues(int EWSConnectionIndex = 0, bool LoadTestData =  false, bool CheckService = true)
        {
            try
            {
                BLCrypt blCrypt = new BLCrypt();
                this.connectionName = GlobalWork.Options.GetOption(EWS_CONNECTION_NAME + EWSConnectionIndex.ToString(), null);
                this.url = GlobalWork.Options.GetOption(EWS_CONNECTION_URL + EWSConnectionIndex.ToString(), null);
                this.tuName = GlobalWork.Options.GetOption(EWS_USER_LOGINNAME + EWSConnectionIndex.ToString(), null);
                // SetValues applies the same Krypt call when saving.
                this.tuPassword = blCrypt.Krypt(GlobalWork.Options.GetOption(EWS_USER_PASSWORD + EWSConnectionIndex.ToString(), null));
                this.tuDomain = GlobalWork.Options.GetOption(EWS_CONNECTION_DOMAIN + EWSConnectionIndex.ToString(), null);
                this.ignoreDomain = GlobalWork.GetBoolean(GlobalWork.Options.GetOption(EWS_IGNORE_DOMAIN + EWSConnectionIndex.ToString(), "false"));
                // Unlike IgnoreDomain, ignoring the certificate defaults to true when the option
                // is absent.
                this.ignoreCertificate = GlobalWork.GetBoolean(GlobalWork.Options.GetOption(EWS_IGNORE_CERTIFICATE + EWSConnectionIndex.ToString(), "true"));
                this.useImpersonate = GlobalWork.GetBoolean(GlobalWork.Options.GetOption(EWS_USE_IMPERSONATE + EWSConnectionIndex.ToString(), "true"));

                this.clientAppId = blCrypt.Krypt(GlobalWork.Options.GetOption(EWS_APP_ID + EWSConnectionIndex.ToString(), null));
                this.tenantId = blCrypt.Krypt(GlobalWork.Options.GetOption(EWS_TENANT_ID + EWSConnectionIndex.ToString(), null));
                this.clientSecret = blCrypt.Krypt(GlobalWork.Options.GetOption(EWS_CLIENT_SECRET + EWSConnectionIndex.ToString(), null));

                // When impersonation is off, the check must run as the EWS user, so EWSUserName
                // and EWSUserPassword must be set before this call; LoadTestData keeps the stored
                // technical login instead.
                if (!useImpersonate && !LoadTestData)
                {
                    tuName = ewsUserName;
                    tuPassword = ewsUserPassword;
                }

                // With CheckService false the method only loads, and ConnectionSuccessed and
                // ConnectionError keep their previous values.
                if (CheckService)
                {
                    CheckWebServiceSettings();
                }
                // Reached only if nothing threw, so a failed load leaves HasChanges unchanged and
                // some fields possibly already overwritten.
                this.hasChanges = false;
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and swallowed, so the caller gets no return
                // signal.
                MessageBox.Show("[GetValues] - Error" + "\n" + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Writes all eleven options for the given index and returns true only if every SetOption
        /// call reports success.
        /// </summary>
        public bool SetValues(int EWSConnectionIndex = 0)
        {
            bool isOk = false;

            try
            {
                BLCrypt blCrypt = new BLCrypt();
                // The non-short-circuit & makes every SetOption run even after one fails, so a
                // single failure does not skip the remaining keys.
                isOk = GlobalWork.Options.SetOption(EWSConnectionIndex, this.connectionName, EWS_CONNECTION_NAME + EWSConnectionIndex.ToString())
                    & GlobalWork.Options.SetOption(EWSConnectionIndex, this.url, EWS_CONNECTION_URL + EWSConnectionIndex.ToString())
                    & GlobalWork.Options.SetOption(EWSConnectionIndex, this.tuName, EWS_USER_LOGINNAME + EWSConnectionIndex.ToString())
                    & GlobalWork.Options.SetOption(EWSConnectionIndex, blCrypt.Krypt(this.tuPassword), EWS_USER_PASSWORD + EWSConnectionIndex.ToString())
                    & GlobalWork.Options.SetOption(EWSConnectionIndex, this.tuDomain, EWS_CONNECTION_DOMAIN + EWSConnectionIndex.ToString())
                    & GlobalWork.Options.SetOption(EWSConnectionIndex, this.ignoreDomain.ToString(), EWS_IGNORE_DOMAIN + EWSConnectionIndex.ToString())
                    & GlobalWork.Options.SetOption(EWSConnectionIndex, this.ignoreCertificate.ToString(), EWS_IGNORE_CERTIFICATE + EWSConnectionIndex.ToString())
                    & GlobalWork.Options.SetOption(EWSConnectionIndex, this.useImpersonate.ToString(), EWS_USE_IMPERSONATE + EWSConnectionIndex.ToString())
                    ;

                isOk = isOk
                       & GlobalWork.Options.SetOption(EWSConnectionIndex, blCrypt.Krypt(this.clientAppId), EWS_APP_ID + EWSConnectionIndex.ToString())
                       & GlobalWork.Options.SetOption(EWSConnectionIndex, blCrypt.Krypt(this.tenantId), EWS_TENANT_ID + EWSConnectionIndex.ToString())
                       & GlobalWork.Options.SetOption(EWSConnectionIndex, blCrypt.Krypt(this.clientSecret), EWS_CLIENT_SECRET + EWSConnectionIndex.ToString())
                       ;
            }
            catch (Exception ex)
            {
                // An exception is shown to the user and swallowed; isOk then holds whatever was
                // assigned before it.
                MessageBox.Show("[SetValues] - Error" + "\n" + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return (isOk);
        }
    }
    #endregion
}
