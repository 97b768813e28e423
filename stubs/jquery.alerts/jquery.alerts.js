/*
 * Stand-in for the jQuery alerts plugin (see README), which no registry serves: jAlert and jConfirm
 * as a small modal dialog. jAlert(message, title, callback) calls back with true; jConfirm calls
 * back with true for OK and false for Cancel.
 */
(function ($) {
    function dialog(message, title, buttons, callback) {
        $('#popup_container, #popup_overlay').remove();
        var overlay = $('<div id="popup_overlay"></div>').appendTo('body');
        var box = $('<div id="popup_container"><h1 id="popup_title"></h1><div id="popup_message"></div><div id="popup_panel"></div></div>').appendTo('body');
        box.find('#popup_title').text(title || '');
        box.find('#popup_message').text(message == null ? '' : message);
        $.each(buttons, function (i, button) {
            $('<input type="button" />').attr('id', button.id).val(button.text).appendTo(box.find('#popup_panel')).on('click', function () {
                box.remove();
                overlay.remove();
                if (callback) {
                    callback(button.result);
                }
            });
        });
        box.find('input').first().trigger('focus');
    }

    window.jAlert = function (message, title, callback) {
        dialog(message, title, [{ id: 'popup_ok', text: 'OK', result: true }], callback);
    };

    window.jConfirm = function (message, title, callback) {
        dialog(message, title, [{ id: 'popup_ok', text: 'OK', result: true }, { id: 'popup_cancel', text: 'Cancel', result: false }], callback);
    };
})(jQuery);
