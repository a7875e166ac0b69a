/*
 * Keeps the SQL text used to read contacts, companies, groups, opportunities, addresses, phones,
 * activities, histories and attachments out of the source database, plus inserts for Address and
 * PHONE. Most reads end in WHERE 1=1 so more filters can be appended, each starting with AND.
 * Others end with no WHERE, with WHERE 0=0 or with an ORDER BY, or are wrapped in parentheses for
 * use as a derived table, and appended text has to fit that ending. Parameters such as @GUID and
 * @NameGuid are bound by name on the SqlCommand that runs the text. Reads marked WITH (NOLOCK) may
 * see uncommitted rows.
 */
using System.Data.SqlClient;


namespace EVLEVAN.DataBoss.SQL
    {
    /// <summary>
    /// The members are internal static fields, not const or readonly, so any code in the assembly
    /// can replace a statement at run time. All of them are read straight from the class without an
    /// instance.
    /// </summary>
    class SQLStrings
        {
        #region SQL Export Column Strings
        /// <summary>
        /// Builds rows from nameindividual; INNER JOIN access drops individuals whose
        /// AccessPrivateGuid has no access row, and every other join is LEFT OUTER. Without
        /// DISTINCT, an individual with two namephone rows, for example, returns two rows.
        /// FullAddressBlock puts CHAR(13)+CHAR(10) between lines, so 'Block', 'Town', 'RG',
        /// '12345', 'Land' gives Block / Town RG / 12345 / Land on four lines, but a NULL in any
        /// part makes the whole block NULL. AddressBlock through AddressBlock7 all hold the same
        /// block. In FullPhoneBlock, a PhoneTypeID other than 0 with no mobile or fax number also
        /// gives NULL.
        /// </summary>
        internal static string AllContactFields =
                                    @"
                SELECT
                cn.ContactID ACTContactID,
                cn.NickName AddressName,
                cn.NameGuid,
                cn.FileAsName,
                cn.FullName,
                cn.LastName,
                cn.FirstName,
                cn.MiddleName,
                cn.Title,
                cn.Suffix,
                cn.Salutation,
                cn.Greeting,

                cn.IndividualGuid,
                cn.AccessPrivateGuid,
                contact.ContactGuid,addr.[AddressGuid],
                addr.VCard,
                addr.DeliveryCode,
                contact.AddressID,
                addr.SequenceNumber,
                addr.AddressBlock  + CHAR(13) + CHAR(10) + addr.CITY + ' ' + addr.REGION  + CHAR(13)
                + CHAR(10) + addr.POSTALCODE
                  + CHAR(13) + CHAR(10) + addr.COUNTRY AS FullAddressBlock,

                addr.CountryCode,
                addr.City,
                replace(addr.Region,'(none)', '') Region,
                addr.PostalCode,
                addr.Country,

                addr.AddressBlock AS AddressBlock,
                addr.AddressBlock AS AddressBlock1,
                addr.AddressBlock AS AddressBlock2,
                addr.AddressBlock AS AddressBlock3,
                addr.AddressBlock AS AddressBlock4,
                addr.AddressBlock AS AddressBlock5,
                addr.AddressBlock AS AddressBlock6,
                addr.AddressBlock AS AddressBlock7,

                contact.AddressTypeID,
                avtypes.ValueText AS AddressTypeName,

                contact.PhoneExtension,
                CASE phone.PhoneTypeID
                    WHEN 0 THEN ph.Number
                        ELSE 'PH:' + ph.Number + ' M:' + mb.number + CHAR(13)+CHAR(10) + fx.Number
                        END AS FullPhoneBlock,

                contact.SequenceNumber AS PhoneSeqNum,

                published.CommunicationAddress AS Email1,
                published.CommunicationAddress2 AS Email2,
                published.CommunicationAddress3 AS Email3,
                published.WebAddress,

                contact.ChildElementsLastModifiedDate AS ModifyDate,
                contact.LastModifiedDate AS MainModifyDate,
                cn.CreateDate,
                cn.Owner,
                cn.Assistant,
                cn.Source,
                cn.Reference,

                cn.Birthday AS Birthday,
                cn.Anniversary,
                cn.Spouse,
                cn.OtherDate1,
                cn.OtherDate2,
                cn.OtherDate1Text,
                cn.OtherDate2Text,
                CAST(cn.Notes AS nvarchar(max)) Notes,

                cnp.Category,

                cnp.Personal_SpouseName,
                cnp.Personal_SpouseWorks,
                cnp.Personal_SpouseNickname,
                cnp.Personal_Children,
                cnp.Personal_LikesGifts,
                cnp.Personal_LikesColors,
                cnp.Personal_LikesFlowers,
                cnp.Personal_LikesFood,
                cnp.Personal_BadWinterWeatherCar,
                cnp.Personal_Hobbies,
                cnp.Personal_SportsTeams,
                cnp.Personal_CarsDriven,
                cnp.Personal_FavoriteResturants,
                cnp.Personal_Collects,

                cnp.Personal_UDFText1,
                cnp.Personal_UDFText2,
                cnp.Personal_UDFText3,
                cnp.Personal_UDFText4,
                cnp.Personal_UDFText5,
                cnp.Personal_UDFText6,
                cnp.Personal_UDFText7,
                cnp.Personal_UDFText8,
                cnp.Personal_UDFText9,
                cnp.Personal_UDFText10,
                cnp.Personal_UDFText11,
                cnp.Personal_UDFText12,
                cnp.Personal_UDFText13,
                cnp.Personal_UDFText14,
                cnp.Personal_UDFText15,
                cnp.Personal_UDFText16,
                cnp.Personal_UDFText17,
                cnp.Personal_UDFText18,
                cnp.Personal_UDFText19,
                cnp.Personal_UDFText20,

                cnp.Personal_Height,
                cnp.Personal_Weight,
                cnp.Personal_LastCheckupDrDesc,
                cnp.Personal_LastCheckupDr,
                cnp.Personal_NextAppointmentDr,
                cnp.Personal_MedicalNotes,
                cnp.Personal_MedicalWarnings,
                cnp.Personal_HairColor,
                cnp.Personal_EyeColor,
                cnp.Personal_BadDrivingWeather,

                cnp.Personal_UDFBlob1,
                cnp.Personal_UDFBlob2,
                cnp.Personal_UDFBlob3,

                cnp.Personal_UDFCheck1,
                cnp.Personal_UDFCheck2,
                cnp.Personal_UDFCheck3,
                cnp.Personal_UDFCheck4,
                cnp.Personal_UDFCheck5,
                cnp.Personal_UDFCheck6,
                cnp.Personal_UDFCheck7,
                cnp.Personal_UDFCheck8,
                cnp.Personal_UDFCheck9,
                cnp.Personal_UDFCheck10,
                cnp.Personal_UDFCheck11,
                cnp.Personal_UDFCheck12,
                cnp.Personal_UDFCheck13,
                cnp.Personal_UDFCheck14,
                cnp.Personal_UDFCheck15,
                cnp.Personal_UDFCheck16,
                cnp.Personal_UDFCheck17,
                cnp.Personal_UDFCheck18,
                cnp.Personal_UDFCheck19,
                cnp.Personal_UDFCheck20,

                cnp.Personal_UDFCtxt1,
                cnp.Personal_UDFCtxt2,
                cnp.Personal_UDFCtxt3,
                cnp.Personal_UDFCtxt4,
                cnp.Personal_UDFCtxt5,
                cnp.Personal_UDFCtxt6,
                cnp.Personal_UDFCtxt7,
                cnp.Personal_UDFCtxt8,
                cnp.Personal_UDFCtxt9,
                cnp.Personal_UDFCtxt10,

                cnp.Personal_UDFNum1,
                cnp.Personal_UDFNum2,
                cnp.Personal_UDFNum3,
                cnp.Personal_UDFNum4,
                cnp.Personal_UDFNum5,
                cnp.Personal_UDFNum6,
                cnp.Personal_UDFNum7,
                cnp.Personal_UDFNum8,
                cnp.Personal_UDFNum9,
                cnp.Personal_UDFNum10,
                cnp.Personal_UDFNum11,
                cnp.Personal_UDFNum12,
                cnp.Personal_UDFNum13,
                cnp.Personal_UDFNum14,
                cnp.Personal_UDFNum15,
                cnp.Personal_UDFNum16,
                cnp.Personal_UDFNum17,
                cnp.Personal_UDFNum18,
                cnp.Personal_UDFNum19,
                cnp.Personal_UDFNum20,

                ua.UserName AccessedBy,

                adr.Number AddressNumber,
                adr.Direction AddressDirection,
                CASE adr.StreetTypeGuid WHEN '{00000000-0000-0000-0000-000000000000}' THEN '' ELSE stp.Name END AddressStreetType,
            	adr.StreetName AddressStreetName,
            	adr.POBox,
            	adr.CityName,
            	adr.StateCode,
            	adr.PostalCode AS AddressPostalCode,

            	CASE url.SocialMediaGuid WHEN '{00000000-0000-0000-0000-000000000000}' THEN NULL ELSE smk.Name END AS SocialMediaName,
            	url.Url AS Website,
                url.Username AS SocialMediaUsername,
            	url.Password AS SocialMediaPassword

                FROM nameindividual AS cn WITH (NOLOCK)
                LEFT OUTER JOIN namecontact contact on contact.nameguid = cn.nameguid
                    					AND contact.individualguid = cn.individualguid
                INNER JOIN access ON cn.AccessPrivateGuid = access.AccessGuid
                LEFT OUTER JOIN nameindividualpersonal AS cnp ON cn.IndividualGuid = cnp.IndividualGuid
                LEFT OUTER JOIN zzvPublishedContactMethod AS published ON cn.AccessPrivateGuid = published.AccessExchange
                    					AND cn.IndividualGuid = published.IndividualGuid
                LEFT OUTER JOIN address addr on addr.addressguid = contact.addressguid
                LEFT OUTER JOIN address adr ON addr.AddressGuid = adr.AddressGuid
            	LEFT OUTER JOIN addresstypelk adrstp ON adr.StreetTypeGuid = adrstp.AddressTypeGuid
            	LEFT OUTER JOIN urladdress url ON addr.AddressGuid = url.AddressGuid
            	LEFT OUTER JOIN addresstypelk stp ON adr.StreetTypeGuid = stp.AddressTypeGuid
            	LEFT OUTER JOIN addresstypelk smk ON url.SocialMediaGuid = smk.AddressTypeGuid
                LEFT OUTER JOIN namephone phone on cn.NameGuid = phone.NameGuid
                    AND cn.IndividualGuid = phone.IndividualGuid
                LEFT OUTER JOIN phone ph on ph.PhoneGuid = phone.PhoneGuid
                LEFT OUTER JOIN phone mb on mb.PhoneGuid = phone.MobilePhoneGuid
                LEFT OUTER JOIN phone fx on fx.PhoneGuid = phone.FaxPhoneGuid
                LEFT OUTER JOIN addressphone adPhone ON cn.NameGuid = adPhone.NameGuid
                LEFT OUTER JOIN AddressTypeLK avtypes ON contact.AddressTypeGuid = avtypes.AddressTypeGuid
            	LEFT OUTER JOIN UserAccess ua ON cn.UserAccessGuid = ua.UserAccessGuid
                WHERE 1=1 ";

        /// <summary>
        /// Companies come from nameparent joined to the namecontact row with SequenceNumber 0, so
        /// each company takes the address of that row, and DISTINCT folds identical rows from the
        /// URL or e-mail joins. In the phoneBlock derived table, ' M:', the mobile number and a
        /// line break are added only when a mobile number exists, but a NULL fax number still makes
        /// the block NULL. For example, 555 with mobile 777 and fax 888 gives 'PH:555 M:777', a
        /// line break, then '888'. NickName is returned under the column name Addressee Name, space
        /// included.
        /// </summary>
        internal static string AllCompanyFields =
                                    @"
                    SELECT DISTINCT
                par.ParentID,
                par.AccessPrivateGuid,
                par.ParentGuid,
                addr.AddressGuid,
                par.ChildElementsLastModifiedDate AS ModifyDate,
                par.ClassificationGuid,
                par.CreateDate,
            	num.Description AS ContactType,
    	        'ACT' AS Account,

            	phoneBlock.FullPhoneBlock,

                addr.Country,
                addr.CountryCode,
                addr.City,
                addr.Region,
                replace(addr.Region,'(none)', '') Region,
                addr.PostalCode,
                par.COMPANY,

                addr.AddressBlock AS AddressBlock,
                addr.AddressBlock AS AddressBlock1,
                addr.AddressBlock AS AddressBlock2,
                addr.AddressBlock AS AddressBlock3,
                addr.AddressBlock AS AddressBlock4,
                addr.AddressBlock AS AddressBlock5,
                addr.AddressBlock AS AddressBlock6,
                addr.AddressBlock AS AddressBlock7,

            	adr.Number AddressNumber,
                adr.Direction AddressDirection,
                CASE adr.StreetTypeGuid WHEN '{00000000-0000-0000-0000-000000000000}' THEN '' ELSE stp.Name END AddressStreetType,
            	adr.StreetName AddressStreetName,
            	adr.POBox,
            	adr.CityName,
            	adr.StateCode,
            	adr.PostalCode AS AddressPostalCode,

            	CASE url.SocialMediaGuid WHEN '{00000000-0000-0000-0000-000000000000}' THEN NULL ELSE smk.Name END AS SocialMediaName,
            	url.Url AS Website,
                url.Username AS SocialMediaUsername,
            	url.Password AS SocialMediaPassword,

                ua.UserName AccessedBy,

                publish.CommunicationAddress AS Email1,
                publish.CommunicationAddress2 AS Email2,
                publish.CommunicationAddress3 AS Email3,

              par.NickName AS ""Addressee Name""

                FROM dbo.nameparent AS par WITH (NOLOCK)
            	INNER JOIN access ON par.AccessPrivateGuid = access.AccessGuid
            	LEFT OUTER JOIN zzvPublishedContactMethod AS publish ON par.ParentGuid = publish.NameGuid
            		AND par.AccessPrivateGuid = publish.AccessExchange
                LEFT OUTER JOIN namecontact AS cn ON par.ParentGuid = cn.NameGuid AND cn.SequenceNumber = 0
                LEFT OUTER JOIN address AS addr ON cn.AddressGUID = addr.AddressGuid
            	LEFT OUTER JOIN address AS adr ON addr.AddressGuid = adr.AddressGuid
            	LEFT OUTER JOIN addresstypelk AS stp ON adr.StreetTypeGuid = stp.AddressTypeGuid
            	LEFT OUTER JOIN urladdress url ON addr.AddressGuid = url.AddressGuid
            	LEFT OUTER JOIN addresstypelk smk ON url.SocialMediaGuid = smk.AddressTypeGuid

            	LEFT OUTER JOIN
            	(
            		SELECT
            		cnph.NameGuid
            		,
            			(
            			SELECT
            			'PH:' + ph.Number +
            			  CASE
            				WHEN mb.Number IS NOT NULL THEN ' M:' + mb.Number + CHAR(13)+CHAR(10)
            				ELSE ''
            			  END
            			+ fx.Number

            			FROM NamePhone AS phone
            			LEFT OUTER JOIN phone ph on ph.PhoneGuid = phone.PhoneGuid AND SequenceNumber = 0
            			LEFT OUTER JOIN phone mb on mb.PhoneGuid = phone.MobilePhoneGuid AND phone.MobilePhoneSequenceNumber = 0
            			LEFT OUTER JOIN phone fx on fx.PhoneGuid = phone.FaxPhoneGuid AND phone.FaxPhoneSequenceNumber = 0
            		WHERE phone.NameGuid = cnph.NameGuid
            		) ""FullPhoneBlock""
            		, cnph.[Name]

            		FROM NameParent cnph
            		) phoneBlock ON par.ParentGuid = phoneBlock.NameGuid
            	LEFT OUTER JOIN UserAccess ua ON par.UserAccessGuid = ua.UserAccessGuid
            	LEFT OUTER JOIN NameLK num ON par.NameTypeID = num.NameTypeID
                WHERE 1=1 ";

        /// <summary>
        /// Holds only the SELECT DISTINCT column list for groups. Every column is read through the
        /// alias tag, so the text joined after it must supply a FROM whose source is aliased tag.
        /// AccessPrivateGuid is returned twice, the second time as AccessExchange.
        /// </summary>
        internal static string AllGroupFields =
                                    @"
                    SELECT DISTINCT
                tag.GroupID,
                tag.GroupGuid,
                tag.AccessPrivateGuid,
                tag.TagGuid,
                        tag.TagName,
                        tag.AccessPrivateGuid AccessExchange
                ";

        /// <summary>
        /// Holds only the SELECT DISTINCT column list for opportunities, read through the aliases
        /// opp, ro, rp, oppnum, opploe and oppsta, so the FROM joined to it must define all six.
        /// Code, group list code and group list guid are renamed RecordCode, RecordGroupListCode
        /// and RecordGroupListGuid, while OpportunityGroupListGuid also appears under its own name.
        /// WonLostReason becomes Won Lost Reason with spaces, and AccessPrivateGuid is repeated as
        /// AccessExchange. The text ends without a WHERE.
        /// </summary>
        internal static string AllOpportunityFields =
            @"
                SELECT DISTINCT
                opp.OpportunityID,
                opp.OpportunityCode AS RecordCode,
                opp.OpportunityGUID,
                opp.OpportunityGroupListCode AS RecordGroupListCode,
                opp.OpportunityGroupListGuid AS RecordGroupListGuid,
                opp.CreateDate,
                opp.OpportunityGroupListGuid,
                opp.AddedBy,
                opp.AccessedBy,
                opp.Project,
                opp.StartDate,
                opp.OppMgr,
                opp.CompletionDate,
                opp.ClosedDate,
                opp.OppSize,
                opp.WinLoss,
                opp.WonLostReason AS ""Won Lost Reason"",
                opp.CloseProbability,
                opp.WeightedCloseAmount,
                opp.ForecastClosePeriod,
                ro.DisplayName RelatedOrginationName,
                rp.Ticker AS Ticker,
                opp.ManualTicker AS ManualTicker,
                ro.AddedBy ObjectOwner,
                opp.TouchPoints,
                opp.Notes,
                opp.UDFDate1, opp.UDFDate2, opp.UDFDate3, opp.UDFDate4, opp.UDFDate5,
                opp.UDFNum1, opp.UDFNum2, opp.UDFNum3, opp.UDFNum4, opp.UDFNum5, opp.UDFNum6, opp.UDFNum7,
                opp.UDFNum8, opp.UDFNum9, opp.UDFNum10, opp.UDFNum11, opp.UDFNum12, opp.UDFNum13, opp.UDFNum14,
                opp.UDFNum15, opp.UDFNum16, opp.UDFNum17, opp.UDFNum18, opp.UDFNum19, opp.UDFNum20,
                opp.UDFMemo1, opp.UDFMemo2, opp.UDFMemo3, opp.UDFMemo4, opp.UDFMemo5, opp.UDFMemo6, opp.UDFMemo7,
                opp.UDFMemo8, opp.UDFMemo9, opp.UDFMemo10,
                oppnum.Description AS OppType,
                opploe.Description AS LOE,
                oppsta.Description AS OppStatus,
                ro.NameGuid AS RecordIDGuid,
                ro.IndividualGuid,
                ro.ContactGuid,
                ro.AccessPrivateGuid,
                ro.AccessPrivateGuid AccessExchange"
            ;
        #endregion

        #region SQL Address Block Strings
        /// <summary>
        /// Returns every Address column, the AddressID of each namecontact row using the address,
        /// and a FullAddressBlock. Through the LEFT JOIN, an address linked from contact rows with
        /// two AddressID values gives two rows, and an unlinked address gives one row with a NULL
        /// AddressID. FullAddressBlock always adds a line break after AddressBlock, even an empty
        /// one, and any NULL part makes it NULL. The text ends in WHERE 1=1 for appended AND
        /// filters.
        /// </summary>
        internal static string GetAddressData = @"
                SELECT DISTINCT
                addr.*,
                   ac.AddressID,
                addr.AddressBlock + CHAR(13) + CHAR(10) + CITY + ' ' + REGION  + CHAR(13) + CHAR(10) + POSTALCODE   
                  + CHAR(13) + CHAR(10) + COUNTRY AS FullAddressBlock                  
                FROM Address addr
                        LEFT OUTER JOIN namecontact ac ON addr.addressguid = ac.addressguid
                        WHERE 1=1
                        ";

        /// <summary>
        /// Lists address type lookups as AddressTypeGuid and ValueText pairs, taking only
        /// addresstypelk rows whose valuetable is 'Address'.
        /// </summary>
        internal static string GetAddressTypes = "select AddressTypeGuid, ValueText from addresstypelk where valuetable = 'Address'";
        /// <summary>
        /// Inserts one Address row from ten named parameters that pair with the column list by
        /// position. Each @ name has to be added to the command, or SQL Server rejects the
        /// undeclared variable. A missing value is passed as DBNull.Value rather than null for the
        /// parameter to count as supplied.
        /// </summary>
        internal static string InsertAddress = @"INSERT INTO Address
                    (AddressID, AddressName, AddressAccessGuid, AddressBlock, STREET, CITY,
                    COUNTRY, POSTALCODE, REGION, COUNTRYCODE) VALUES
                    (@AddressID, @AddressName, @AddressAccessGuid, @AddressBlock, @STREET, @CITY,
                    @COUNTRY, @POSTALCODE, @REGION, @COUNTRYCODE)";
        #endregion

        #region SQL Phone Block Strings

        /// <summary>
        /// Reads NamePhone rows that have a matching access row, paired through the second alias
        /// cnph on the same NameGuid and IndividualGuid, and returns cnph's ids. The SequenceNumber
        /// = 0 tests sit in the LEFT JOIN conditions, not in WHERE, so a phone row with another
        /// sequence number is still returned, only with ph, mb or fx NULL. FullPhoneBlock is the
        /// bare number when PhoneTypeID is 0. Otherwise it is 'PH:', number, ' M:', mobile, line
        /// break and fax, and NULL if any part is missing.
        /// </summary>
        internal static string GetPhoneData = @"
                        SELECT
                            cnph.PhoneID,
                            cnph.NameGuid,
                            cnph.PhoneGuid,
                            cnph.AccessExchange,
                            CASE phone.PhoneTypeID
                                WHEN 0 THEN ph.Number
                                ELSE 'PH:' + ph.Number + ' M:' + mb.number + CHAR(13)+CHAR(10) + fx.Number
                            END AS FullPhoneBlock

                            FROM NamePhone AS phone
                            INNER JOIN access ON phone.AccessPrivateGuid = access.AccessGuid
                            INNER JOIN NamePhone cnph on cnph.NameGuid = phone.NameGuid and phone.IndividualGuid = cnph.IndividualGuid
                            LEFT OUTER JOIN phone ph on ph.PhoneGuid = phone.PhoneGuid AND phone.SequenceNumber = 0
                            LEFT OUTER JOIN phone mb on mb.PhoneGuid = phone.MobilePhoneGuid AND phone.MobilePhoneSequenceNumber = 0
                            LEFT OUTER JOIN phone fx on fx.PhoneGuid = phone.FaxPhoneGuid AND phone.FaxPhoneSequenceNumber = 0
                        WHERE 1=1
                        ";

        /// <summary>
        /// Phone type lookups from the same addresstypelk table as GetAddressTypes, filtered on
        /// valuetable 'Phone' and returned as AddressTypeGuid and ValueText.
        /// </summary>
        internal static string GetPhoneTypes = "select AddressTypeGuid, ValueText from addresstypelk where valuetable = 'Phone'";

        /// <summary>
        /// Inserts one PHONE row from five named parameters matched to the column list by position.
        /// The number is stored in three parts, CountryCode, AreaCode and Number, so each part
        /// needs its own value.
        /// </summary>
        internal static string InsertPhone = @"INSERT INTO PHONE
                                            (PhoneSyncRecID, PhoneID, CountryCode, AreaCode, Number)
                                            VALUES
                                            (@PhoneSyncRecID, @PhoneID, @CountryCode, @AreaCode, @Number)";
        #endregion

        #region SQL Export Data onto Transfer Files
        /// <summary>
        /// Returns every TransferFileColumns column followed by seven literal columns: Account,
        /// always 'ACT', and CF_NotUsed, CF_History, CF_Note, CF_Attachment, CF_WorkflowAttachment
        /// and CF_HistOutcome, always ''. These names exist only in this result. There is no WHERE,
        /// so an appended filter must begin with WHERE.
        /// </summary>
        internal static string AllColumns = @"
                    SELECT
                    *, 'ACT' as Account,
                    '' as 'CF_NotUsed',
                    '' as 'CF_History',
                    '' as 'CF_Note',
                    '' as 'CF_Attachment',
                    '' as 'CF_WorkflowAttachment',
                    '' as 'CF_HistOutcome'
                    FROM TransferFileColumns
                    ";

        internal static string AddressColumns = @"
                        SELECT
                        [Number]
                        ,[Direction]
                        ,[StreetType]
                        ,[StreetName]
                        ,[POBox]
                        ,[CityName]
                        ,[StateCode]
                        ,[PostalCode]

                        FROM Address
                        WHERE AddressGUID = @GUID";

        internal static string EmailColumns = @"
                        SELECT
                        p.CommunicationAddress AS Email1
                        , p.CommunicationAddress2 AS Email2
                        , p.CommunicationAddress3 AS Email3
                        FROM zzvPublishedContactMethod p
                        WHERE p.NameGuid = @GUID";

        internal static string PhoneColumns = @"
                        SELECT
                        --phone.PhoneTypeID
                        --CASE phone.PhoneTypeID
                        --    WHEN 0 THEN ph.Number
                        --    ELSE 'PH:' + ph.Number + ' M:' + mb.number + CHAR(13)+CHAR(10) + fx.Number
                        --END AS FullPhoneBlock

                        'PhoneTypeID' =CASE phone.PhoneTypeID WHEN 0 THEN ph.Number ELSE ''  END,
                        'MobilePhoneGuid' =CASE phone.PhoneTypeID WHEN 1 THEN mb.Number ELSE ''  END,
                        'FaxPhoneGuid' =CASE phone.PhoneTypeID WHEN 2 THEN fx.Number ELSE ''  END

                        FROM NamePhone AS phone
                        INNER JOIN access ON phone.AccessPrivateGuid = access.AccessGuid
                        LEFT OUTER JOIN phone ph on ph.PhoneGuid = phone.PhoneGuid --AND phone.SequenceNumber = 0
                        LEFT OUTER JOIN phone mb on mb.PhoneGuid = phone.MobilePhoneGuid --AND phone.MobilePhoneSequenceNumber = 0
                        LEFT OUTER JOIN phone fx on fx.PhoneGuid = phone.FaxPhoneGuid --AND phone.FaxPhoneSequenceNumber = 0
                        WHERE phone.NameGuid = @NameGuid

                        ";
        #endregion

        #region Export Address Blocks
        /// <summary>
        /// Lists the namecontact SequenceNumber 0 address of each individual whose
        /// AccessPrivateGuid equals its AccessPublicGuid. LastName is the company's NickName, and
        /// Street comes from dbo.GetCompanyContactAddress. FullAddressBlock adds a line break after
        /// AddressBlock only when LEN is above 0, so '', 'Town', 'RG', '12345', 'Land' gives Town
        /// RG / 12345 / Land on three lines. UseCount turns 2147483647, the largest int, into 0.
        /// DomesticMailing is 1 only for COUNTRYCODE 840, and NULL delivery fields and VCARD become
        /// ''. Row order is not fixed, and appended filters start with AND.
        /// </summary>
        internal static string AddressBlocks = @"SELECT DISTINCT
addr.AddressGuid,
ind.NameGuid,
addr.AddressID,
par.NickName As LastName,
--ind.LastName,
ind.Title,
ind.FirstName,
ind.MiddleName,
ind.Suffix,
ind.Greeting,
ind.Salutation,
ind.FullName,
--par.Company,
ind.JobTitle,
par.Company,
addr.Country,
addr.CountryCode,
addr.PostalCode,
addr.Region,
addr.City,
addr.POBox,
CAST(addr.NameType AS NChar(1)) AS NameType,
addr.SortNameType,
--addr.Street,
dbo.GetCompanyContactAddress(NULL, addr.AddressGuid) AS Street,
addr.State,
addr.EffectiveDate
,CASE WHEN (addr.UseCount = 2147483647) THEN 0 ELSE addr.UseCount END AS UseCount
--,addr.UseCount
,addr.AddressBlock +
CASE WHEN LEN(addr.AddressBlock) = 0 THEN '' ELSE CHAR(13)+CHAR(10) END +
addr.CITY + ' ' + addr.REGION + CHAR(13) + CHAR(10)
+ addr.POSTALCODE
+ CHAR(13) + CHAR(10)
+ addr.COUNTRY
AS FullAddressBlock
,CASE WHEN COUNTRYCODE = 840 THEN 1 ELSE 0 END AS DomesticMailing,
CASE WHEN DELIVERYINSTALLATION IS NULL THEN '' ELSE DELIVERYINSTALLATION END AS DELIVERYINSTALLATION,
CASE WHEN DELIVERYLINETWO IS NULL THEN '' ELSE DELIVERYLINETWO END AS DELIVERYLINETWO,
CASE WHEN DELIVERYCODE IS NULL THEN '' ELSE DELIVERYCODE END AS DELIVERYCODE
--,VCARD
,CASE WHEN VCARD IS NULL THEN '' ELSE cast(vcard AS VARCHAR(MAX)) END AS VCARD

FROM dbo.nameindividual ind WITH (NOLOCK)
INNER JOIN namecontact cnt ON ind.NameGuid = cnt.NameGuid AND cnt.SequenceNumber = 0
LEFT OUTER JOIN dbo.Address addr ON cnt.AddressGuid = addr.AddressGuid
LEFT OUTER JOIN nameparent par ON ind.CompanyNameGuid = par.NameGuid
WHERE ind.AccessPrivateGuid = ind.AccessPublicGuid
--ORDER BY ind.LastName ASC, ind.FirstName ASC, ind.MiddleName ASC";

        /// <summary>
        /// Returns every cfgAddressBlocks column plus a Domain column that is 'Imported' on every
        /// row. There is no WHERE.
        /// </summary>
        internal static string PickLists = @"SELECT *, 'Imported' AS Domain FROM cfgAddressBlocks";
        #endregion

        #region ACT Activity Export SQL Strings
        /// <summary>
        /// Reads histthlk rows with custom = 1. isCustom turns a NULL HistoryIsCustom into 0.
        /// HistoryClearType becomes text: 0 gives 'CLEARED', 1 gives 'COMPLETED', and any other
        /// value, NULL included, gives 'CLEAREDANDCOMPLETED'.
        /// </summary>
        internal static string ActivityHistoryTypes = "select *, coalesce(HistoryIsCustom,0) as isCustom, CASE HistoryClearType WHEN 0 THEN 'CLEARED' WHEN 1 THEN 'COMPLETED' ELSE 'CLEAREDANDCOMPLETED' END AS HistoryClearType from histthlk where custom = 1";

        /// <summary>
        /// Returns one row per Accessor of each activity. ActivityTypeID is remapped: 6 and 14
        /// become 13, 4 becomes 7, and every other value, 3 included, is kept; the ActivityType
        /// name is still looked up with the unmapped act.ActivityTypeID. Priority uses the
        /// accessor's ActivityPriorityID and falls back to the activity's when that is NULL.
        /// DaysToStartLookAhead counts day boundaries from Start to StartDay and is 0 when StartDay
        /// is NULL; Start on the 10th and StartDay on the 12th gives 2. BusyLookAhead is 1 only
        /// when an owner is required and differs from dbo.GetDefaultUserAccessGuid(). Cleared and
        /// NeedsReview are always 0.
        /// </summary>
        internal static string Activities = @"
                                SELECT
                                acc.ActivityAccessorID AS RecordID,
                                acc.AccessorID,
                                act.IsBaseRecord,
                                act.ActivityPriorityID, act.IsBanner BannerColor, act.IsAlarmed,act.LeadMinutes,
                                CASE ActivityTypeID WHEN 6 THEN 13 WHEN 3 THEN 3 WHEN 14 THEN 13 WHEN 4 THEN 7 ELSE ActivityTypeID END ActivityTypeID,
                                '002D5500-6BD5-0DC2-8B22-80D2B215EE4A' AS AttendeePickListGuid,
                                1 AS CodeMktgPriority,
                                'CALL' AS CallTypeCode,
                                'mailto:' AS ContactURL,
                                acc.CreateDate AS CreateDate,
                                --'CUSTOM2217' AS CustomFieldNum,
                                acc.Duration,
                                --CASE WHEN acc.StartDate = acc.EndDate AND acc.StartTime = acc.EndTime THEN 0 ELSE 1 END Fixed,
                                0 AS Fixed,
                                act.ListCode,
                                'http://www.google.com' AS Location,
                                0 AS Private,
                                dbo.GetActivityCompleted(acc.accessorid) AS ResolutionStatus,
                                acc.Start,
                                cast(act.Notes AS NVARCHAR(MAX)) AS Notes,
                                CASE act.AccessorNameGuid WHEN '{00000000-0000-0000-0000-000000000000}' THEN act.RegardingName ELSE the.FullName END AS EntityName,
                                acc.Name,
                                1 AS NotesFormat,
                                NULL AS Owner,
                                act.RegardingGuid RegardingContactID,
                                act.RegardingType RegardingTypeID,
                                NULL AS RepeatAdditionalMonth,
                                NULL AS RepeatAdditionalMonthType,
                                null AS RepeatAdditionalWeek,
                                null AS RepeatAdditionalWeekFirstDay,
                                NULL AS RepeatAdditionalWeekLastDay,
                                null AS RepeatDetailString,
                                null AS RepeatDOWCalendar,
                                null AS RepeatDOWPreCalendar,
                                null AS repeatDuration,
                                null AS RepeatEveryMonth,
                                null AS RepeatEveryWeek,
                                null AS RepeatEveryYear,
                                null AS RepeatEveryYearPre,
                                null AS RepeatFrequency,
                                null AS RepeatFrequencyPre,
                                null AS RepeatInstance,
                                null AS RepeatInstancePre,
                                null AS RepeatMonthly,
                                null AS RepeatMonthlyPre,
                                null AS RepeatNumber,
                                null AS RepeatNumberPre,
                                null AS RepeatRelOrdinal,
                                null AS RepeatRelOrdinalPre,
                                null AS RepeatRepeats,
                                --en function acc.StartDate + CAST (acc.StartTime AS DATETIME) AS ScheduledStart,
                                null AS repeatStart,
                                null AS repeatStartPre,
                                null AS RepeatType,
                                null AS RepeatTypePre,
                                '{3FA91A83-839A-45F0-A457-089C16C2226C}' AS ServerAddress,
                                --en function acc.StartDate + CAST(acc.StartTime AS DATETIME) AS ActualStart,
                                --en function acc.EndDate + CAST(acc.EndTime AS DATETIME) AS ScheduledEnd,
                                --en function acc.EndDate + CAST(acc.EndTime AS DATETIME) AS ActualEnd,
                                l1.Description AS ActivityPriority,
                                mu.valuetext AS ActivityType,
                                'SCHEDULE' AS CategoryCode,
                                '8EB3DEB6-B9FF-2A2A-72DB-980D3D20083D' AS CategoryListGuid,
                                0 AS CategoryListTypeID,
                                '83CA2763-179D-4729-82E6-B15149F9ED1F' AS CallTypeListGuid,
                                'SCHEDULE' AS CallType,
                                --en function act.OwnerUserAccessGuid Owner1,
                                null AS Owner2,
                                acc.[Description],
                                --24-01-2021 Comprobar el Location del ACT con el actual y completarlo
                                null AS Location,
                                ISNULL(acc.IsAlarmed,0) AS Alarmed,
                                DATEDIFF(DAY, acc.Start, ISNULL(acc.StartDay,acc.Start)) As DaysToStartLookAhead,
                                CASE WHEN act.IsOwnerRequired = 1 AND act.OwnerUserAccessGuid <> dbo.GetDefaultUserAccessGuid() THEN cast(1 as bit)
                                ELSE cast(0 as bit) END BusyLookAhead,

                                CAST(0 AS BIT) Cleared,
                                --act.IsCleared,
                                cast(act.IsAlarmed AS BIT) AS EnableAlarm,
                                acc.LeadMinutes AS LeadTime,
                                CAST(0 AS BIT) NeedsReview,
                                dbo.GetActInfoString(acc.accessorid, 'PRESETID') PresetID,
                                --dbo.GetActInfoString(act.ActivityGuid, acc.accessorid, 'MAPINFO') ServerItemID,
                                --dbo.GetActInfoString(act.ActivityGuid, acc.accessorid, 'CUSTOMERCODE') CustomerCode,
                                --dbo.GetActInfoString(act.ActivityGuid, acc.accessorid, 'PASSWORD') Password,
                                --dbo.GetActInfoString(act.ActivityGuid, acc.accessorid, 'USERNAME') Username,
                                dbo.GetActInfoString(acc.accessorid, 'REMINDERTIME') RemAlarmTimeValue,
                                dbo.GetActInfoString(acc.accessorid, 'REMINDERTYPE') RemAlarmTypeValue
                                FROM dbo.activity act
                                JOIN Accessor acc ON act.ActivityGuid = acc.ActivityGuid
                                LEFT OUTER JOIN zzvActivityInformation info ON acc.AccessorGuid = info.AccessorGuid
                                LEFT OUTER JOIN ListLK l1 ON l1.ListTypeID = 29 AND ISNULL(acc.ActivityPriorityID,act.ActivityPriorityID) = l1.ListID
                                LEFT OUTER JOIN nameindividual AS the ON act.AccessorNameGuid = the.NameGuid
                                LEFT OUTER JOIN ZZAACTIVITYHISTORYTYPECROSSWALK mu ON mu.newvalue = act.ActivityTypeID AND mu.tablename = 'history'
                                WHERE 1=1

                                ";

        internal static string AccessorActivity = @"(select
                                distinct(acc.AccessorID) RecordID,
                                acc.AccessorID,
                                act.ActivityTypeID,
                            	ua.UserName AccessedBy,
                                'ActPrimaryKey' ActPrimaryKey,
                                acc.ActivityAccessorID ActivityAccessorID,
                            	acc.Category, --pendiente
                            	acc.CreateDate,
                            	acc.Description,
                            	acc.Location,
                                '' AS Owner,
                            	(select top (1) registerdname from confusers) RegisteredName,
                                0 As SecurityState,
                                tl1.Description AS Status,
                                the.FullName AS FullName
                                FROM    dbo.Activity act INNER JOIN
                                            dbo.Accessor AS acc ON act.ActivityGuid = acc.ActivityGuid INNER JOIN
                                            dbo.UserAccess AS ua ON acc.UserAccessGuid = ua.UserAccessGuid LEFT OUTER JOIN
                                            dbo.ListLK AS tl1 ON acc.StatusID = tl1.ListID AND tl1.LookupTypeID = 30
                                            LEFT OUTER JOIN nameindividual AS the ON acc.OwnerNameGuid = the.NameGuid
                                WHERE acc.ActivityAccessorID = @GUID)";

        internal static string HistoryNormal = @"select
                    act.HistoryAccessGuid RecordID,
                	'' as AccessorID,
                	act.HistoryID,
                acc.AccessedBy,
                'ActPrimaryKey' ActPrimaryKey,
                acc.ActivityAccessorID,
                acc.Category,
                	act.ContactGuid ContactID ,
                	act.ContactGuid ContactGuid ,
                	acc.CreateDate,
                	CASE WHEN acc.Description = '' AND tlist.Description = '' THEN ''
                        WHEN acc.Description <> '' AND tlist.Description is null THEN acc.Description
                        WHEN acc.Description = '' AND tlist.Description is not null THEN LEFT(tlist.Description,1023)
                        --ELSE LEFT(acc.Description + '; ' + LEFT(tlist.Description, 450),1023)
                        ELSE LEFT(LEFT(tlist.Description, 450) + '; ' + LEFT(acc.Description, 450),1000)
                END Description,
                act.TimeLess AS TimeLess,
                	(act.Duration * 60) AS Duration,
                	act.Attendee,
                '' AS Owner,
                acc.RegisteredName,
                0 As SecurityState,
					acc.Location,
					case
					  when ISNULL(convert(NVARCHAR, AcCleared.ClearDate, 23),'') = '' then null
					  else raccessor.StartDate
					end AS CompletedDate,
                	act.CreateDate,
                	--act.TimeLess,
                	trg.Description AS RegardingType,
                	--cl.Description AS Resolution,
                	NULL AS ResultCategory,
                	CASE WHEN act.AccessorNameGuid <> '{00000000-0000-0000-0000-000000000000}' THEN act.AccessorNameGuid ELSE
                		NULL END AttendeeID,
                	NULL AttendeeGuid,
                	'hist1.gif' IconName,
                	act.Notes,
                	act.RegardingGuid,
                	act.AccessorNameGuid,
                	cast(0 as bit) AS Pending,
                	0 AS NotesFormat,
                	0 AS NotesLength,
                	++ALLHistory.rownumFROMGroup record_sort_order,
                	(SELECT COUNT(*) + 1 FROM dbo.History a1 WHERE a1.HistoryAccessGUID < act.HistoryAccessGUID AND a1.ContactGuid = act.ContactGuid) AS ScheduleCount,
                CASE ISNULL(acc.IsProcess,0)
                    WHEN 0 THEN cast(0 as Bit)
                    WHEN 1 THEN cast(1 as Bit)
                    ELSE null
                END IsProcess,
                	phistr.Description RegardingName,
                	tlist.Name AS ResolutionName,
                    acc.HistoryTypeName,
                    acc.RegardingEmail,
                    acc.RegardingPhone,
                    acc.RegardingStreet,
                    trg.Description RegardingTypeName,
                trg.FormDefinitionGuid RegardingFormDefinitionGuid,
                trg.PackageGuid RegardingPackageGuid,
                phistr.Phone AS ContactPhone,
                phistr.ADDRESSBLOCK ContactStreet,
                array.CommunicationAddress ContactEmail,
                phistr.Status ContactStatus,
                acc.StatusException_Dates,
                acc.Status,
                acc.DeletionDate,
                'DirtyChildTransaction' DirtyChildTransaction,
                'DirtyTransaction' DirtyTransaction,
                raccessor.OriginalStartDate,
                raccessor.OriginalStartTime,
                rnote.NoteID,

                rnote.NoteText Note_Note,
                raccessor.StartDate Doc_StartDate,
                --tlist.HistoryClearType AS HistoryTypeTable_HistoryClearType,
                 --(SELECT tlist.HistoryClearType HistoryClearType FROM histthlk tlist WHERE tlist.HistTypeId = act.HistoryTypeId) HistoryTypeTable_HistoryClearType,
                (SELECT tlist.HistoryClearType HistoryClearType FROM histthlk tlist WHERE tlist.HistTypeId = act.HistoryTypeId and tlist.custom = 1) HistoryTypeTable_HistoryClearType,
                (SELECT tlist.HistoryClearType HistoryClearType FROM histthlk tlist WHERE tlist.HistTypeId = act.HistoryTypeId and ISNULL(tlist.CUSTOM,0) = 0) CalendarStyle,

                tlist.Description ACTHistoryType
                FROM dbo.History AS act
                INNER JOIN dbo.HistoryAccessor AS acc ON act.HistoryGuid = acc.HistoryGuid                LEFT OUTER JOIN dbo.History AS raccessor ON act.RelatedAccessGuid = raccessor.HistoryAccessGuid
                LEFT OUTER JOIN HistoryAccessor racc ON raccessor.HistoryAccessGuid = racc.HistoryAccessGuid
                LEFT OUTER JOIN zzvPublishedContactMethod array ON act.AccessorNameGuid = array.NameGuid
                LEFT JOIN
                (SELECT ROW_NUMBER() OVER (ORDER BY an.NoteID DESC) rownum
                    ,an.NoteID
                    ,an.NoteText
                    ,an.HistoryAccessGuid
                from dbo.Note an WITH (NOLOCK)) AS rnote ON rnote.HistoryAccessGuid = act.HistoryAccessGuid
                LEFT OUTER JOIN histthlk tlist ON act.HistoryTypeID = tlist.HistTypeID
                LEFT OUTER JOIN zzvHistoryContactNames phistr ON phistr.HistoryAccessGuid = act.HistoryAccessGuid
                LEFT OUTER JOIN -- LiveAndClearedList
                    (
                        SELECT ROW_NUMBER() OVER (ORDER BY h4.HistoryAccessGuid DESC) rownum
                            , h4.HistoryAccessGuid
                            , h4.ClearDate ClearDate
                            ,(ISNULL(CONVERT(NVARCHAR, h4.ClearDate, 23),''))Description
                            ,h4.IsCleared
                            ,h4.IsCompleted
                            from dbo.History h4)
                            AS AcCleared ON AcCleared.HistoryAccessGuid = raccessor.HistoryAccessGuid
                LEFT JOIN --ALLHistory
                    (
                        SELECT ROW_NUMBER() OVER (PARTITION BY a.ContactGuid ORDER BY a.HistoryAccessGUID DESC) rownumFROMGroup,
                        a.ContactGuid, a.HistoryID, a.Pending, a.Pending IsPending, l.Description CodeCategory

                        FROM dbo.History AS a WITH (NOLOCK)
                        WHERE 1=1
                            AND a.ContactGuid = @GUID
                            AND a.Archived = 0
							/*
                            AND a.HistoryTypeID IN (2,4,15,17,22,26)
                            OR  a.HistoryTypeID >= 1000 AND ISNULL(l.IsOccurred,0)=1
							
							AND A.historytypeid in
							(
							  select h.histtypeid from histthlk h where isnull(h.HistoryIsEMail, 0) = 1
							  UNION
							  select h.histtypeid from histthlk h where isnull(h.HistoryIsCall, 0) = 1
							  UNION
							  select h.histtypeid from histthlk h where isnull(h.HistoryIsFax, 0) = 1

							)
							*/


							AND a.HistoryTypeID in (SELECT h.histtypeid from histthlk h where isnull(h.HistoryIsEMail, 0) = 1 OR isnull(h.HistoryIsCall, 0) = 1 OR isnull(h.HistoryIsFax, 0) = 1)
							AND (a.HistoryTypeID <> 9 OR (a.HistoryTypeID = 9 AND a.Pending = 0))
                    )
                    AS ALLHistory ON ALLHistory.HistoryID = act.HistoryID AND ALLHistory.ContactGuid = act.ContactGuid
            WHERE 1=1
			and act.archived = 0
            ";

        internal static string HistoryActivityCleared = @"(SELECT
h.HistoryAccessGuid HistoryAccessGuid,

raccessor.ActivityAccessorID,
raccessor.CreateDate,
raccessor.StartDate,
raccessor.StartTime,
raccessor.EndDate,
raccessor.EndTime,
raccessor.Duration,
raccessor.Location,
raccessor.Name,
raccessor.ClearDate CompletedDate,

raccessor.OriginalStartDate,
raccessor.OriginalStartTime
FROM dbo.History h
LEFT OUTER JOIN History AS raccessor ON h.RelatedAccessGuid = raccessor.HistoryAccessGuid
WHERE 1=1
--AND h.HistoryAccessGuid = @GUID
)
";

        #endregion

        #region ACT Attachment Export SQL Strings
        /// <summary>
        /// One row per ActivityDocument, with the activity's ID returned both as ActivityID and as
        /// RecordID. Invalid is the listlk ValueText for the document's invalid value in list type
        /// 21, and NULL when unmatched. FullFileName joins OriginalFilename and Extension with NULL
        /// parts read as '', so a document with no file location row has a NULL Filename but a
        /// FullFileName of ''. FilePath and FullFilePath are always ''. No WHERE follows the joins,
        /// so an appended filter must begin with WHERE.
        /// </summary>
        internal static string AttachmentsActivities = @"
                SELECT
                   ac.ActivityID,
                   llk.ValueText AS Invalid,
                   ac.ActivityID AS RecordID,
                   ac.ActivityGuid,
                   ad.DocumentID AS AttachmentID,
                   ad.ActivityDocumentGuid AS ATTACHMENTGUID,
                   ad.ActivityLinkGuid,
                   ad.DocumentGuid,
                   CoalesceFolders.OriginalFilename AS Filename,
                   COALESCE(CoalesceFolders.OriginalFilename, '') + COALESCE (CoalesceFolders.Extension, '') AS FullFileName,
                   --CoalesceFolders.FormattedPath AS FilePath,
                   --CoalesceFolders.FormattedPath + COALESCE(CoalesceFolders.OriginalFilename, '') + CoalesceFolders.Extension AS FullFilePath,
                     '' as FilePath,
                   '' as FullFilePath,
                    'Activity' EntityType
                    FROM dbo.Activity ac
                       JOIN ActivityDocument ad
                       ON ac.ActivityGuid = ad.ActivityGuid
                       LEFT OUTER JOIN listlk llk ON ad.invalid = llk.ListID AND llk.ListTypeID = 21
                       LEFT OUTER JOIN dbo.zzvDbFileLocations AS CoalesceFolders
                       ON ad.DocumentGuid = CoalesceFolders.FolderGuid AND CoalesceFolders.TableName = 'Document'   ";

        /// <summary>
        /// Documents reach a history from two sources merged by UNION ALL: historydocument rows
        /// with a matching historylink, and historyoutcome rows, whose OutcomeHistoryGuid fills
        /// both hGuid and hdlGuid; UNION ALL keeps rows found in both. The folder is the first
        /// zzvDbFileLocations row for hd.DocumentGuid with table name History, plus a backslash. So
        /// FolderPath 'Docs', Name 'report' and Extension '.pdf' give FilePath 'Docs\' and
        /// FullFilePath 'Docs\report.pdf', and FilePath is '' when hd has no match. Invalid is the
        /// outcome's Archived as a bit, and NULL without an outcome row.
        /// </summary>
        internal static string AttachmentsHistories = @"
                SELECT
                ih.HistoryID,
                ih.HistoryAccessGuid AS RecordID,
                CAST(haccoutcome.Archived AS BIT) AS Invalid,
                CAST(haccoutcome.OutcomeHistoryGuid AS VARCHAR(36)) AS HistoryGuid,

                doc.DocumentID AS AttachmentID,
                doc.hdGuid AS ATTACHMENTGUID,
                doc.hdlGuid,
                doc.DocumentGuid,

                COALESCE((SELECT TOP 1 FolderPath + '\' FROM zzvDbFileLocations WHERE FolderTableName = 'History' AND FolderGuid = hd.DocumentGuid),'') + COALESCE(dc.Name,'') + COALESCE(dc.Extension,'') AS FullFileName,
                COALESCE((SELECT TOP 1 FolderPath + '\' FROM zzvDbFileLocations WHERE FolderTableName = 'History' AND FolderGuid = hd.DocumentGuid),'') AS FilePath,
                COALESCE((SELECT TOP 1 FolderPath + '\' FROM zzvDbFileLocations WHERE FolderTableName = 'History' AND FolderGuid = hd.DocumentGuid),'') + COALESCE(dc.Name,'') + COALESCE(dc.Extension,'') AS FullFilePath

                FROM history ih
                JOIN (SELECT x.HistoryDocumentGuid hdGuid, x.HistoryGuid hGuid,x.HistoryLinkGuid hdlGuid, DocumentID, DocumentGuid, Archived
                                        from (historydocument x JOIN historylink xhl ON x.HistoryGuid = xhl.HistoryGuid AND x.HistoryLinkGuid = xhl.HistoryLinkGuid)
                                        UNION ALL
                                        SELECT y.OutcomeDocumentGuid hdGuid, y.OutcomeHistoryGuid hGuid, y.OutcomeHistoryGuid hdlGuid, DocumentID
                                            ,DocumentGuid, Archived
                                    from historyoutcome y)
                    doc ON ih.HistoryGuid = doc.hGuid LEFT OUTER JOIN historydocument hd ON doc.hdGuid = hd.HistoryDocumentGuid
                    LEFT OUTER JOIN historyoutcome haccoutcome ON ih.HistoryGuid = haccoutcome.OutcomeHistoryGuid

                LEFT OUTER JOIN dbo.zzvDbFileLocations AS dc
                ON doc.DocumentGuid = dc.FolderGuid AND dc.TableName = 'Document'";

        /// <summary>
        /// One row per NoteDocument of each note, with NoteID repeated as RecordID and EntityType
        /// fixed to 'Note'. FullFileName is Name plus Extension, with NULL parts read as ''.
        /// FilePath is a NULL cast to VARCHAR. FullFilePath starts by adding two NULL VARCHARs, so
        /// under SQL Server's default NULL concatenation it is NULL on every row whatever the name.
        /// There is no WHERE.
        /// </summary>
        internal static string AttachmentsNotes = @"SELECT ac.NoteID
                       ,ac.NoteGuid
                       ,ac.NoteID AS RecordID
                       ,invalid Invalid
                       ,acd.DocumentID AS AttachmentID
                       ,acd.DocumentGuid
                       ,acd.NoteLinkGuid
                       ,acd.NoteDocumentGuid AS ATTACHMENTGUID
                       ,COALESCE(c.Name, '') + COALESCE(c.Extension, '') AS FullFileName
                       --,'' +
                       --CASE WHEN ul.Disk IS NOT NULL
                       --THEN ul.Disk
                       --     + '\' + REPLACE(SUBSTRING(CAST(ul.FolderGuid as VARCHAR(40)), 2, 8),'-','\')
                       --ELSE '' END
                       --+ '\' AS FilePath
                       --,'' +
                       --       CASE WHEN ul.Disk IS NOT NULL
                       --                THEN ul.Disk +
                       --                     '\' + REPLACE(SUBSTRING(CAST(ul.FolderGuid as VARCHAR(40)), 2, 8),'-','\')
                       --            ELSE ''
                       --       END +
                       --     '\' + COALESCE(c.Name, '') + c.Extension AS FullFilePath
                       ,CAST(NULL AS VARCHAR) AS FilePath
                       ,CAST(NULL AS VARCHAR) +
                              CAST(NULL AS VARCHAR) + COALESCE(c.Name, '') + COALESCE(c.Extension, '') AS FullFilePath
                          , 'Note' EntityType
                                            FROM dbo.Note ac
                         JOIN NoteDocument acd
                         ON ac.NoteGuid = acd.NoteGuid LEFT JOIN dbo.zzvDbFileLocations AS c
                         ON acd.DocumentGuid = c.FolderGuid AND c.TableName = 'Document'";

        /// <summary>
        /// The INNER JOIN keeps only workflows with at least one WkflwDocument. FullFileName
        /// removes every occurrence of Extension from OriginalFilename, appends it once and keeps
        /// 255 characters: 'plan.docx.docx' with '.docx' gives 'plan.docx', and 'a.pdf-b.pdf' with
        /// '.pdf' gives 'a-b.pdf'. A NULL filename or extension makes the expression NULL, which
        /// ISNULL turns into ''. FullFilePath is the same value, and the folder is only in
        /// FilePath. The text ends in WHERE 0=0, which is always true, so appended filters start
        /// with AND.
        /// </summary>
        internal static string AttachmentsWorkflow = @"
                SELECT
                w.WkflwID AS WorkflowID
                   ,llk.Description AS Invalid
                   ,w.WkflwGuid AS RecordID
                   ,wadoc.DocumentID AS AttachmentID
                   ,wadoc.WkflwDocumentGuid AS ATTACHMENTGUID
                   ,wadoc.WkflwDocumentGuid
                   ,wadoc.DocumentGuid
                   ,ISNULL(LEFT(((REPLACE(d.OriginalFilename,d.Extension,'') + d.Extension)),255), '') AS FullFileName
                   ,d.FolderPath AS FilePath,
                   ISNULL(LEFT(((REPLACE(d.OriginalFilename,d.Extension,'') + d.Extension)),255), '') AS FullFilePath
                   FROM dbo.Wkflw w
                   INNER JOIN dbo.WkflwDocument wadoc  ON w.WkflwGuid = wadoc.WkflwGuid
                   LEFT OUTER JOIN dbo.zzvdbFileLocations d
                   ON wadoc.DocumentGuid = d.FolderGuid AND d.TableName = 'Document'
                   LEFT OUTER JOIN ListLK llk ON w.InvalidKeyField = llk.ListID AND llk.ListTypeID = 21
               WHERE 0=0";

        #endregion

        #region ACT Company Export SQL Strings
        internal static string CompanyLinkedContacts = "SELECT distinct phist.IndividualGuid cguid, llk.Description Minimum, live.PrimaryParentGuid FROM dbo.NameIndividual phist LEFT OUTER JOIN [LiveAndClearedList] live ON phist.IndividualGuid = live.IndividualRecordGuid AND phist.IndividualGuid = live.NameGuid LEFT OUTER JOIN listlk llk ON phist.AccessPrivateHistoryListGuid = llk.ListGuid LEFT OUTER JOIN [LiveAndClearedList] primary_rela ON phist.IndividualGuid = primary_rela.RelationshipIndividualGuid AND primary_rela.RelationshipLevel = 2 WHERE 1=1 AND (phist.PrimaryParentGuid = @GUID OR live.PrimaryParentGuid = @GUID OR primary_rela.NameGuid = @GUID) ORDER BY cguid ASC";

        /// <summary>
        /// Returns one row whose column c counts the non-NULL NameGuid values of NameParent joined
        /// to listlk. The LEFT JOIN keeps companies with no list row, so the count shrinks only
        /// through appended AND conditions, which may test llk.
        /// </summary>
        internal static string CompanyQuery = @"SELECT count(phist.NameGuid) c FROM dbo.NameParent phist LEFT OUTER JOIN listlk llk ON phist.AccessPrivateHistoryListGuid = llk.ListGuid WHERE 1=1";
        #endregion

        #region ACT Group Export SQL Strings
        /// <summary>
        /// The same count as CompanyQuery, taken over NameGroup instead of NameParent, returned in
        /// column c and open to appended AND filters.
        /// </summary>
        internal static string GroupQuery = @"SELECT count(phist.NameGuid) c FROM dbo.NameGroup phist LEFT OUTER JOIN listlk llk ON phist.AccessPrivateHistoryListGuid = llk.ListGuid WHERE 1=1";
        #endregion

        #region ACT Contact Export SQL Strings
        /// <summary>
        /// Reads distinct individuals from NameContact with their listlk description and
        /// LiveAndClearedList PrimaryParentGuid, ordered by cguid, and takes no parameter. The
        /// ORDER BY follows WHERE 1=1, so a filter has to be inserted before ORDER BY rather than
        /// added at the end.
        /// </summary>
        internal static string SecondaryContacts = @"SELECT distinct phist.IndividualGuid cguid, llk.Description Minimum, live.PrimaryParentGuid FROM dbo.NameContact phist LEFT OUTER JOIN [LiveAndClearedList] live ON phist.IndividualGuid = live.IndividualRecordGuid AND phist.IndividualGuid = live.NameGuid LEFT OUTER JOIN listlk llk ON phist.AccessPrivateHistoryListGuid = llk.ListGuid WHERE 1=1 ORDER BY cguid ASC";
        #endregion
        }
    }
