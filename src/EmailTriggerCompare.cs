/*
 * Compares two email trigger constructs setting by setting and appends each change it finds to the
 * inherited Differences list as a Difference entry with a localized description. CompareFinalTypes
 * first handles the cases where one or both sides are empty. When both hold data it runs two
 * separately guarded passes, one over general connection settings and one over filter criteria, so
 * a failure in one pass does not stop the other. Every entry is cloned from one template that
 * carries both object IDs and the type name. Secret fields are reported only when a decrypting
 * comparison says they differ, and inherited behavior differences are added last.
 */
using BelveNex.Constructs.v11;
using BelveNex.Utilities.v11;
using System;
using static BelveNex.Resources.Revisions.Conditions.R;
using static BelveNex.Resources.Revisions.Metadata.R;
using Email = BelveNex.Resources.Triggers.Email.R;
using Metadata = BelveNex.Resources.Revisions.Metadata.R;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Adds only the email-specific comparison step; it reads the pair the base class keeps in
    /// m_FirstObject and m_SecondObject and writes into the shared Differences list.
    /// </summary>
    class EmailTriggerCompare : TriggerBaseCompare
    {
        /// <summary>
        /// Expects both held objects to be EmailTriggerConstruct instances: the as-casts give null
        /// for anything else, and the ID reads just below then throw before either try block is
        /// entered. The method only ever adds entries to Differences, so entries already in the
        /// list are kept.
        /// </summary>
        protected override void CompareFinalTypes()
        {
            var firstConstruct = m_FirstObject as EmailTriggerConstruct;
            var secondConstruct = m_SecondObject as EmailTriggerConstruct;
            // Filled once so that each clone made below already carries both IDs and the type
            // name, leaving only the values and the description to set per change.
            var diffBase = new Difference();
            diffBase.FirstObjectID = firstConstruct.ID;
            diffBase.SecondObjectID = secondConstruct.ID;
            // The enum member's name text, identical for every entry this class produces.
            diffBase.TypeName = ConstructType.E_EmailTrigger.ToString();

            // Names the section in each description and is reassigned at the start of each pass.
            // If the label lookup itself throws, it keeps its previous value, which is empty in
            // the general pass, and the error entry is formatted with that.
            string strUiLabel = string.Empty;
            // Holds English literal property names; only some descriptions below use it as their
            // label, while the rest take a localized label from BaseCompare.GetR.
            string strProperty = string.Empty;

            // Every call formats this template with four arguments in this order: section label,
            // property label, first value, second value.
            string strConditionPropertyChildPropertyChanged = ConditionPropertyChildPropertyChanged;

            // The empty state is settled first. If exactly one side is empty, one entry records
            // the switch and no property is compared. If both are empty, no branch runs, so
            // nothing is reported, not even behavior differences.
            if (firstConstruct.Empty && !secondConstruct.Empty)
            {
                Difference tempdiff = diffBase.Clone();
                // A state-switch entry has no property value to show, so the two IDs are stored as
                // its values.
                tempdiff.FirstValue = firstConstruct.ID;
                tempdiff.SecondValue = secondConstruct.ID;
                // The first side empty and the second filled uses the not-empty description; the
                // mirrored case below uses the empty one.
                tempdiff.Description = ConditionPropertySetNotEmpty;
                Differences.Add(tempdiff);
            }
            else if (!firstConstruct.Empty && secondConstruct.Empty)
            {
                Difference tempdiff = diffBase.Clone();
                tempdiff.FirstValue = firstConstruct.ID;
                tempdiff.SecondValue = secondConstruct.ID;
                tempdiff.Description = ConditionPropertySetEmpty;
                Differences.Add(tempdiff);
            }
            else if (!firstConstruct.Empty && !secondConstruct.Empty)
            {
                // Base
                try
                {
                    // ui general label
                    strUiLabel = BaseCompare.GetR(Email.UiGeneral);

                    // check protocol first
                    if (firstConstruct.ProtocolType == secondConstruct.ProtocolType)
                    {
                        // Specific
                        if (firstConstruct.EmailAddress != secondConstruct.EmailAddress)
                        {
                            // These setting checks run only when both sides use the same protocol.
                            // When the protocols differ, only the protocol change itself is
                            // reported by the check that follows this block, so a protocol switch
                            // yields one entry instead of one per setting.
                            strProperty = "Email address";
                            Difference tempdiff = diffBase.Clone();
                            // Like most fields here, the email address is converted with ToString
                            // on both sides without a null check. If one of these calls throws,
                            // the catch for this pass adds a single error entry and the remaining
                            // general settings are skipped.
                            tempdiff.FirstValue = firstConstruct.EmailAddress.ToString();
                            tempdiff.SecondValue = secondConstruct.EmailAddress.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.EmailAddress), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.DomainName != secondConstruct.DomainName)
                        {
                            strProperty = "Domain name";
                            Difference tempdiff = diffBase.Clone();
                            // The domain name is the one field that is null-guarded. Both values
                            // start as the literal "Empty" and only non-null sides overwrite it.
                            // For example, first "sales" against second null gives FirstValue
                            // "sales" and SecondValue "Empty".
                            tempdiff.FirstValue = "Empty";
                            tempdiff.SecondValue = "Empty";
                            if (firstConstruct.DomainName != null)
                            {
                                tempdiff.FirstValue = firstConstruct.DomainName.ToString();
                            }
                            if (secondConstruct.DomainName != null)
                            {
                                tempdiff.SecondValue = secondConstruct.DomainName.ToString();
                            }
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Domain), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.CurrentFolder != secondConstruct.CurrentFolder)
                        {
                            strProperty = "Current folder";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.CurrentFolder.ToString();
                            tempdiff.SecondValue = secondConstruct.CurrentFolder.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.CurrentFolder), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.Certificate != secondConstruct.Certificate)
                        {
                            strProperty = "Certificate";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.Certificate.ToString();
                            tempdiff.SecondValue = secondConstruct.Certificate.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Certificate), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.AuthenticationType != secondConstruct.AuthenticationType)
                        {
                            strProperty = "Authentication type";
                            // An authentication type change is recorded only for IMAP; under any
                            // other protocol it produces no entry. The protocols are equal inside
                            // this block, so testing the first construct's protocol covers both.
                            if (firstConstruct.ProtocolType == Constructs.v11.GetEmailProtocol.IMAP)
                            {
                                Difference tempdiff = diffBase.Clone();
                                tempdiff.FirstValue = firstConstruct.AuthenticationType.ToString();
                                tempdiff.SecondValue = secondConstruct.AuthenticationType.ToString();
                                // Uses the same Email.AuthType label as the AuthType and
                                // WebDavAuthentication entries, so those entries can only be told
                                // apart by their values.
                                tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.AuthType), tempdiff.FirstValue, tempdiff.SecondValue);
                                Differences.Add(tempdiff);
                            }
                        }
                        if (firstConstruct.AuthType != secondConstruct.AuthType)
                        {
                            strProperty = "AuthType";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.AuthType.ToString();
                            tempdiff.SecondValue = secondConstruct.AuthType.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.AuthType), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.AllowRedirection != secondConstruct.AllowRedirection)
                        {
                            strProperty = "Allow Redirection";
                            Difference tempdiff = diffBase.Clone();
                            // Booleans are turned into display text through BoolToEnabledString
                            // rather than their own ToString, here and for every flag below.
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.AllowRedirection);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.AllowRedirection);
                            // Allow redirection is labelled with the Rediscover resource.
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Rediscover), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.AutoDiscover != secondConstruct.AutoDiscover)
                        {
                            strProperty = "Auto Discover";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.AutoDiscover);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.AutoDiscover);
                            // Uses the Discover label, which the UseAutoDiscovery check also uses,
                            // so changes to both flags produce two entries with the same label.
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Discover), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.EWSUseDefault != secondConstruct.EWSUseDefault)
                        {
                            strProperty = "Authenticate as current windows user";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.EWSUseDefault);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.EWSUseDefault);
                            // EWSUseDefault is labelled with the CurrentUser resource.
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.CurrentUser), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.ExchangeVersion != secondConstruct.ExchangeVersion)
                        {
                            strProperty = "Exchange Version";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.ExchangeVersion.ToString();
                            tempdiff.SecondValue = secondConstruct.ExchangeVersion.ToString();
                            // This description passes strProperty, so the label is the English
                            // literal set just above rather than a localized resource. External
                            // EWS URL, Has Mail Box URL, Mail Box URL, Use Form, Use HTTP, Use
                            // NTLM, User Agent and User Name follow the same pattern.
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.ExternalEWSUrl != secondConstruct.ExternalEWSUrl)
                        {
                            strProperty = "External EWS Url";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.ExternalEWSUrl.ToString();
                            tempdiff.SecondValue = secondConstruct.ExternalEWSUrl.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.HasMailBoxURL != secondConstruct.HasMailBoxURL)
                        {
                            strProperty = "Has Mail Box URL";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.HasMailBoxURL);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.HasMailBoxURL);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.HttpProtocol != secondConstruct.HttpProtocol)
                        {
                            strProperty = "Http Protocol";
                            Difference tempdiff = diffBase.Clone();
                            // The HTTP protocol values go through EmailTriggerHttpProtocol for
                            // display text instead of ToString.
                            tempdiff.FirstValue = EmailTriggerHttpProtocol(firstConstruct.HttpProtocol);
                            tempdiff.SecondValue = EmailTriggerHttpProtocol(secondConstruct.HttpProtocol);
                            // The label is built from two resource strings joined by a space,
                            // instead of a single resource.
                            string strUiLabelTemp = string.Format("{0} {1}", BaseCompare.GetR(Email.EnumLabelHttp), BaseCompare.GetR(Email.Protocol));
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strUiLabelTemp, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.IgnoreCertificate != secondConstruct.IgnoreCertificate)
                        {
                            strProperty = "Ignore Certificate";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.IgnoreCertificate);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.IgnoreCertificate);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.IgnoreCertificate), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.IgnoreServerCertificate != secondConstruct.IgnoreServerCertificate)
                        {
                            strProperty = "Ignore Server Certificate";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.IgnoreServerCertificate);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.IgnoreServerCertificate);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.IgnoreServerCert), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.Impersonate != secondConstruct.Impersonate)
                        {
                            strProperty = "Impersonate";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.Impersonate);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.Impersonate);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Impersonate), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.MailBoxURL != secondConstruct.MailBoxURL)
                        {
                            strProperty = "Mail Box URL";
                            // A mailbox URL change is reported only when the protocol is not
                            // Exchange. For example, two Exchange triggers with different URLs
                            // give no entry.
                            if (firstConstruct.ProtocolType != GetEmailProtocol.Exchange)
                            {
                                Difference tempdiff = diffBase.Clone();
                                tempdiff.FirstValue = firstConstruct.MailBoxURL.ToString();
                                tempdiff.SecondValue = secondConstruct.MailBoxURL.ToString();
                                tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                                Differences.Add(tempdiff);
                            }
                        }
                        if (firstConstruct.Passphrase != secondConstruct.Passphrase)
                        {
                            strProperty = "Passphrase";
                            Difference tempdiff = diffBase.Clone();
                            // The stored strings differ at this point, but the entry is added only
                            // if CompareDecyptedBelveNexString reports that they do not match. A
                            // textual difference the helper accepts as equal yields nothing.
                            tempdiff.FirstValue = firstConstruct.Passphrase.ToString();
                            tempdiff.SecondValue = secondConstruct.Passphrase.ToString();
                            if (!StringManager.CompareDecyptedBelveNexString(tempdiff.FirstValue, tempdiff.SecondValue, 16, false))
                            {
                                // The encrypted-change template takes only the section and
                                // property labels, so neither value appears in the description.
                                // FirstValue and SecondValue still carry the stored strings.
                                tempdiff.Description = string.Format(ConditionPropertyChildPropertyEncrypted, strUiLabel, BaseCompare.GetR(Email.PassPhrase));
                                Differences.Add(tempdiff);
                            }
                        }
                        if (firstConstruct.Password != secondConstruct.Password)
                        {
                            strProperty = "Password";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.Password.ToString();
                            tempdiff.SecondValue = secondConstruct.Password.ToString();
                            // The password follows the passphrase pattern: the entry is added only
                            // on a failed decrypting comparison, and its description shows no
                            // values.
                            if (!StringManager.CompareDecyptedBelveNexString(tempdiff.FirstValue, tempdiff.SecondValue, 16, false))
                            {
                                tempdiff.Description = string.Format(ConditionPropertyChildPropertyEncrypted, strUiLabel, BaseCompare.GetR(Email.Password));
                                Differences.Add(tempdiff);
                            }
                        }
                        if (firstConstruct.Port != secondConstruct.Port)
                        {
                            strProperty = "Port";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.Port.ToString();
                            tempdiff.SecondValue = secondConstruct.Port.ToString();
                            // Port is rendered with ToString and labelled with the Port resource.
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Port), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.ProxyType != secondConstruct.ProxyType)
                        {
                            strProperty = "Proxy Type";
                            Difference tempdiff = diffBase.Clone();
                            // Proxy type values are converted by EmailTriggerProxyType for
                            // display.
                            tempdiff.FirstValue = EmailTriggerProxyType(firstConstruct.ProxyType);
                            tempdiff.SecondValue = EmailTriggerProxyType(secondConstruct.ProxyType);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.ProxyType), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        // Proxy details are compared only when both sides use the same proxy type.
                        // A type switch therefore yields just the type entry above and hides any
                        // server, port, user or password changes.
                        if (firstConstruct.ProxyType == secondConstruct.ProxyType)
                        {
                            if (firstConstruct.ProxyServer != secondConstruct.ProxyServer)
                            {
                                strProperty = "ProxyServer";
                                Difference tempdiff = diffBase.Clone();
                                tempdiff.FirstValue = firstConstruct.ProxyServer.ToString();
                                tempdiff.SecondValue = secondConstruct.ProxyServer.ToString();
                                tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.ProxyServer), tempdiff.FirstValue, tempdiff.SecondValue);
                                Differences.Add(tempdiff);
                            }
                            if (firstConstruct.ProxyPort != secondConstruct.ProxyPort)
                            {
                                strProperty = "Proxy Port";
                                Difference tempdiff = diffBase.Clone();
                                // Proxy port is assigned straight to the values without a ToString
                                // call, unlike the other fields here.
                                tempdiff.FirstValue = firstConstruct.ProxyPort;
                                tempdiff.SecondValue = secondConstruct.ProxyPort;
                                tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.ProxyPort), tempdiff.FirstValue, tempdiff.SecondValue);
                                Differences.Add(tempdiff);
                            }
                            if (firstConstruct.ProxyUserName != secondConstruct.ProxyUserName)
                            {
                                strProperty = "Proxy User Name";
                                Difference tempdiff = diffBase.Clone();
                                tempdiff.FirstValue = firstConstruct.ProxyUserName.ToString();
                                tempdiff.SecondValue = secondConstruct.ProxyUserName.ToString();
                                tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.ProxyUserName), tempdiff.FirstValue, tempdiff.SecondValue);
                                Differences.Add(tempdiff);
                            }
                            if (firstConstruct.ProxyPassword != secondConstruct.ProxyPassword)
                            {
                                strProperty = "Proxy Password";
                                Difference tempdiff = diffBase.Clone();
                                tempdiff.FirstValue = firstConstruct.ProxyPassword.ToString();
                                tempdiff.SecondValue = secondConstruct.ProxyPassword.ToString();
                                // The proxy password uses the same decrypting comparison as the
                                // other secrets; a mismatch adds an entry that shows no values.
                                if (!StringManager.CompareDecyptedBelveNexString(tempdiff.FirstValue, tempdiff.SecondValue, 16, false))
                                {
                                    tempdiff.Description = string.Format(ConditionPropertyChildPropertyEncrypted, strUiLabel, BaseCompare.GetR(Email.ProxyPassword));
                                    Differences.Add(tempdiff);
                                }
                            }
                        }
                        if (firstConstruct.Security != secondConstruct.Security)
                        {
                            strProperty = "Security";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.Security.ToString();
                            tempdiff.SecondValue = secondConstruct.Security.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Security), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.Server != secondConstruct.Server)
                        {
                            strProperty = "Server";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.Server.ToString();
                            tempdiff.SecondValue = secondConstruct.Server.ToString();
                            // The server entry is labelled with the ExchangeServer resource
                            // whatever the shared protocol is.
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.ExchangeServer), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.UseAutoDiscovery != secondConstruct.UseAutoDiscovery)
                        {
                            strProperty = "Auto Discovery";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.UseAutoDiscovery);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.UseAutoDiscovery);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Discover), tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.UseForm != secondConstruct.UseForm)
                        {
                            strProperty = "Use Form";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.UseForm);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.UseForm);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.UseHTTP != secondConstruct.UseHTTP)
                        {
                            strProperty = "Use HTTP";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.UseHTTP);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.UseHTTP);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.UseNTLM != secondConstruct.UseNTLM)
                        {
                            strProperty = "Use NTLM";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = BoolToEnabledString(firstConstruct.UseNTLM);
                            tempdiff.SecondValue = BoolToEnabledString(secondConstruct.UseNTLM);
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.UserAgent != secondConstruct.UserAgent)
                        {
                            strProperty = "User Agent";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.UserAgent.ToString();
                            tempdiff.SecondValue = secondConstruct.UserAgent.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.UserName != secondConstruct.UserName)
                        {
                            strProperty = "User Name";
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.UserName.ToString();
                            tempdiff.SecondValue = secondConstruct.UserName.ToString();
                            tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProperty, tempdiff.FirstValue, tempdiff.SecondValue);
                            Differences.Add(tempdiff);
                        }
                        if (firstConstruct.WebDavAuthentication != secondConstruct.WebDavAuthentication)
                        {
                            strProperty = "WebDav Authentication";
                            // A WebDAV authentication change is reported only under the Exchange
                            // protocol, the reverse of the mailbox URL rule. Values are converted
                            // by EmailTriggerWebDavAuthentication.
                            if (firstConstruct.ProtocolType == Constructs.v11.GetEmailProtocol.Exchange)
                            {
                                Difference tempdiff = diffBase.Clone();
                                tempdiff.FirstValue = EmailTriggerWebDavAuthentication(firstConstruct.WebDavAuthentication);
                                tempdiff.SecondValue = EmailTriggerWebDavAuthentication(secondConstruct.WebDavAuthentication);
                                tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.AuthType), tempdiff.FirstValue, tempdiff.SecondValue);
                                Differences.Add(tempdiff);
                            }
                        }
                    }
                    // Runs whether or not the block above ran. It adds an entry exactly when the
                    // gated setting checks were skipped, with both protocols converted to display
                    // text by EmailTriggerGetEmailProtocol.
                    if (firstConstruct.ProtocolType != secondConstruct.ProtocolType)
                    {
                        strProperty = "Protocol type";
                        Difference tempdiff = diffBase.Clone();
                        tempdiff.FirstValue = EmailTriggerGetEmailProtocol(firstConstruct.ProtocolType);
                        tempdiff.SecondValue = EmailTriggerGetEmailProtocol(secondConstruct.ProtocolType);
                        tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, BaseCompare.GetR(Email.Protocol), tempdiff.FirstValue, tempdiff.SecondValue);
                        Differences.Add(tempdiff);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the general pass is wrapped with a fixed source name and
                    // passed to ExceptionManager. One entry then reports that this section could
                    // not be compared. Entries added before the failure remain, and the filter
                    // pass still runs because it has its own try block.
                    RevisionsException rex = new RevisionsException("BelveNex.Revisions.Condition.Email", ex);
                    ExceptionManager.HandleException(rex);
                    Difference tempdiff = diffBase.Clone();
                    tempdiff.Description = string.Format(DifferenceReportingErrorMessage, strUiLabel);
                    Differences.Add(tempdiff);
                }

                // Filter
                try
                {
                    // Switches the section label for the filter pass. A null filter list on either
                    // side makes the Count read throw, which this pass's catch turns into an error
                    // entry.
                    strUiLabel = BaseCompare.GetR(Email.UiFilter);
                    // No filters on the first side and some on the second counts as added (true).
                    // The opposite case below counts as removed (false). Both empty reports
                    // nothing.
                    if (firstConstruct.EmailFilters.Count == 0 && secondConstruct.EmailFilters.Count != 0)
                    {
                        Difference tempdiff = diffBase.Clone();
                        tempdiff.FirstValue = firstConstruct.ID;
                        tempdiff.SecondValue = secondConstruct.ID;
                        // The property text is the section label, the metadata separator and the
                        // filter criteria title, wrapped in single quotes.
                        string strProp = string.Format("'{0} {1} {2}'", strUiLabel, Metadata.Separator, BaseCompare.GetR(Email.FilterCriteriaTitle));
                        tempdiff.Description = string.Format(ObjectBinaryChange, strProp, BaseCompare.StaticBoolToAddedRemoved(true));
                        Differences.Add(tempdiff);
                    }
                    if (firstConstruct.EmailFilters.Count != 0 && secondConstruct.EmailFilters.Count == 0)
                    {
                        Difference tempdiff = diffBase.Clone();
                        tempdiff.FirstValue = firstConstruct.ID;
                        tempdiff.SecondValue = secondConstruct.ID;
                        string strProp = string.Format("'{0} {1} {2}'", strUiLabel, Metadata.Separator, BaseCompare.GetR(Email.FilterCriteriaTitle));
                        tempdiff.Description = string.Format(ObjectBinaryChange, strProp, BaseCompare.StaticBoolToAddedRemoved(false));
                        Differences.Add(tempdiff);
                    }
                    // With filters on both sides, equal counts are compared filter by filter.
                    // Unequal counts produce only one added or removed entry and no per-filter
                    // comparison. For example, three filters against two gives one removed entry,
                    // and any edits to the shared filters go unreported.
                    if (firstConstruct.EmailFilters.Count != 0 && secondConstruct.EmailFilters.Count != 0)
                    {
                        if (firstConstruct.EmailFilters.Count == secondConstruct.EmailFilters.Count)
                        {
                            for (int i = 0; i < firstConstruct.EmailFilters.Count; ++i)
                            {
                                // Each first-side filter is paired with the second-side filter at
                                // the same index. The scan below replaces that pairing with the
                                // first second-side filter that has the same ID or the same field
                                // name.
                                EmailFilter original = firstConstruct.EmailFilters[i];
                                EmailFilter modified = secondConstruct.EmailFilters[i];
                                for (int j = 0; j < secondConstruct.EmailFilters.Count; ++j)
                                {
                                    EmailFilter testModified = secondConstruct.EmailFilters[j];
                                    // Example: first [id1 "From", id2 "Subject"] against second
                                    // [id2 "Subject", id1 "From"]. For id1, index 0 fails both
                                    // tests and index 1 matches, so a pure reordering reports no
                                    // change. Because a field name match alone is enough, one
                                    // second-side filter can pair with several first-side ones,
                                    // and a second-side filter that is never chosen gets no entry.
                                    if (testModified.ID.Equals(original.ID) || (testModified.FieldName.Equals(original.FieldName)))
                                    {
                                        modified = testModified;
                                        break;
                                    }
                                }
                                // A field name change can only appear when the pair was found by
                                // ID or by the index fallback, since a field name match means the
                                // names are already equal.
                                if (original.FieldName != modified.FieldName)
                                {
                                    strProperty = "Field Name";
                                    Difference tempdiff = diffBase.Clone();
                                    tempdiff.FirstValue = original.FieldName.ToString();
                                    tempdiff.SecondValue = modified.FieldName.ToString();
                                    // The property label is the filter criteria title, the
                                    // separator and the field-name resource; the value and
                                    // operator entries below follow the same shape.
                                    string strProp = string.Format("{0} {1} {2}", BaseCompare.GetR(Email.FilterCriteriaTitle), Metadata.Separator, BaseCompare.GetR(Email.FilterFieldNameColon));
                                    tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProp, tempdiff.FirstValue, tempdiff.SecondValue);
                                    Differences.Add(tempdiff);
                                }
                                if (original.FieldValue != modified.FieldValue)
                                {
                                    strProperty = "Field Value";
                                    Difference tempdiff = diffBase.Clone();
                                    // The field value is compared with != and both sides are
                                    // converted with ToString.
                                    tempdiff.FirstValue = original.FieldValue.ToString();
                                    tempdiff.SecondValue = modified.FieldValue.ToString();
                                    string strProp = string.Format("{0} {1} {2}", BaseCompare.GetR(Email.FilterCriteriaTitle), Metadata.Separator, BaseCompare.GetR(Email.FieldValue));
                                    tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProp, tempdiff.FirstValue, tempdiff.SecondValue);
                                    Differences.Add(tempdiff);
                                }
                                if (original.Operator != modified.Operator)
                                {
                                    strProperty = "Operator";
                                    Difference tempdiff = diffBase.Clone();
                                    // Operator values are shown through their own ToString, with
                                    // no display helper.
                                    tempdiff.FirstValue = original.Operator.ToString();
                                    tempdiff.SecondValue = modified.Operator.ToString();
                                    string strProp = string.Format("{0} {1} {2}", BaseCompare.GetR(Email.FilterCriteriaTitle), Metadata.Separator, BaseCompare.GetR(Email.FilterOperatorColon));
                                    tempdiff.Description = string.Format(strConditionPropertyChildPropertyChanged, strUiLabel, strProp, tempdiff.FirstValue, tempdiff.SecondValue);
                                    Differences.Add(tempdiff);
                                }
                            }
                        }
                        // More filters on the first side than the second is reported as removed,
                        // with no detail about which filters went.
                        if (firstConstruct.EmailFilters.Count > secondConstruct.EmailFilters.Count)
                        {
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.ID;
                            tempdiff.SecondValue = secondConstruct.ID;
                            string strProp = string.Format("'{0} {1} {2}'", strUiLabel, Metadata.Separator, BaseCompare.GetR(Email.FilterCriteriaTitle));
                            tempdiff.Description = string.Format(ObjectBinaryChange, strProp, BaseCompare.StaticBoolToAddedRemoved(false));
                            Differences.Add(tempdiff);
                        }
                        // More filters on the second side is reported as added, again as a single
                        // entry.
                        if (firstConstruct.EmailFilters.Count < secondConstruct.EmailFilters.Count)
                        {
                            Difference tempdiff = diffBase.Clone();
                            tempdiff.FirstValue = firstConstruct.ID;
                            tempdiff.SecondValue = secondConstruct.ID;
                            string strProp = string.Format("'{0} {1} {2}'", strUiLabel, Metadata.Separator, BaseCompare.GetR(Email.FilterCriteriaTitle));
                            tempdiff.Description = string.Format(ObjectBinaryChange, strProp, BaseCompare.StaticBoolToAddedRemoved(true));
                            Differences.Add(tempdiff);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Handled like the general pass: one error entry names the filter section, and
                    // entries added before the failure remain.
                    RevisionsException rex = new RevisionsException("BelveNex.Revisions.Condition.Email", ex);
                    ExceptionManager.HandleException(rex);
                    Difference tempdiff = diffBase.Clone();
                    tempdiff.Description = string.Format(DifferenceReportingErrorMessage, strUiLabel);
                    Differences.Add(tempdiff);
                }

                // Runs after both passes and only when both sides are non-empty. It sits outside
                // both try blocks, so an exception raised here reaches the caller instead of
                // becoming an error entry.
                AddBehaviorDifferences();
            }
        }
    }
}
