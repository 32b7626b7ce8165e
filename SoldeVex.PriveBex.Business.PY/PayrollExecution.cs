/*
 * Holds per-instance state that the other partial parts of the class share; the data-access,
 * message and user fields are set when each instance is constructed, while the remaining strings
 * start as null and the flags as false.
 */
using System;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {

        private PayrollDataAccess PayrollDataAccess = new PayrollDataAccess();
        private SolreraMessage Message = new SolreraMessage();
        /// <summary>
        /// The user is read from the security principal once, when the instance is created, so this
        /// instance does not see later changes to the principal.
        /// </summary>
        private UserData user = (UserData)SoldeVex.PriveBex.Core.Security.SolreraPrincipal.getUser();
        private String SectionValueForDefaultValue;
        private String accessKey;

        private String mobileDeviceID;

        private String nowDefaultValue;
        private String mobileUserID;
        private String mobileUserToken;
        private String processDate;
        private String webRequestNote;

        private bool isNew;
        string noteMessage;
        string resultMessage;
        bool isSuccess;

        String accessKeyForSSO;
        String ipAddressForSSO;
        String applicationIDForSSO;
        String userAccountForSSO;
        bool isSSO = false;
        bool isSelfService = false;
        String employeeNumber;
        String YearMonth;
    }
}
