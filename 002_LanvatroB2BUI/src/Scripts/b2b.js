/*
 * The site's own script: the functions that the pages' markup and the code-behind's strings call.
 * Texts of the dialogs come from the master page (var b2b).
 */

// Calls a [ScriptService] web method with JSON and hands its result ("d") to success.
function callService(url, data, success) {
    $.ajax({
        type: 'POST',
        url: url,
        data: JSON.stringify(data),
        contentType: 'application/json; charset=utf-8',
        dataType: 'json',
        success: function (result) {
            success(result.d);
        },
        error: function (request) {
            jAlert(request.statusText, 'B2B');
        }
    });
}

// The login button of login.aspx.
function tryToLogOn() {
    callService('/login.asmx/TryLogon', {
        login: $('#UserName').val(),
        password: $('#Password').val(),
        languageId: parseInt($('#LanguageList').val(), 10),
        rememberMe: $('#RememberMe').is(':checked')
    }, function (status) {
        if (status.Failed) {
            jAlert(status.Message, $('#login h1').text());
        } else {
            window.location = status.Url;
        }
    });
    return false;
}

// The log-out link of the menu.
function logOut() {
    jConfirm(b2b.logOutMessage, b2b.logOutTitle, function (ok) {
        if (ok) {
            window.location = '/login.aspx?action=logout';
        }
    });
}
