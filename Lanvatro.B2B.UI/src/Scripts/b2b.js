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
    var languageId = parseInt($('#LanguageList').val(), 10);
    // The message of a failed log-on comes in the chosen language ("l").
    callService('/login.asmx/TryLogon?l=' + languageId, {
        login: $('#UserName').val(),
        password: $('#Password').val(),
        languageId: languageId,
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

// The data-id values of the checked boxes in the lists, as "id,id," (the form the services take).
function checkedIds(selector) {
    var ids = '';
    $(selector).find('input:checked').each(function () {
        ids += $(this).closest('[data-id]').attr('data-id') + ',';
    });
    return ids;
}

// Shows the articles of a product group, narrowed by the checked brands and the chosen project.
function showProducts(groupId) {
    b2b.productGroupId = groupId;
    $('.pg').removeClass('active').filter('[data-id="' + groupId + '"]').addClass('active');
    callService('/Services/article.asmx/GetArticleList', {
        languageId: b2b.languageId,
        productGroupId: groupId,
        selectedBrandList: checkedIds('.brands'),
        selectedProjectList: checkedIds('.projects')
    }, function (articles) {
        var list = $('#articles').empty();
        $.each(articles, function (i, article) {
            var page = b2b.isIframe ? '/iframe/product.aspx' : '/product.aspx';
            $('<a class="article"></a>')
                .attr('href', page + '?p=' + article.ArticleId + '&l=' + article.LanguageId)
                .append($('<img />').attr('src', article.Image).attr('alt', article.ArticleCode))
                .append($('<span class="brand"></span>').text(article.Brand))
                .append($('<span class="description"></span>').text(article.Description))
                .append($('<span class="subtitle"></span>').text(article.SubTitle))
                .append($('<span class="type"></span>').text(article.ArticleType))
                .appendTo(list);
        });
    });
}

// Suggests article codes while typing in the catalog's search box; a choice opens the product.
function searchArticles() {
    var box = $(this);
    $.getJSON('/search.ashx', { query: box.val() }, function (result) {
        var list = $('#suggestions').empty();
        $.each(result.suggestions, function (i, code) {
            var page = b2b.isIframe ? '/iframe/product.aspx' : '/product.aspx';
            $('<li><a></a></li>').find('a').attr('href', page + '?p=' + result.data[i] + '&l=' + b2b.languageId).text(code).end().appendTo(list);
        });
    });
}

// The menu's cart link shows the number of rows in the cart.
function refreshCart() {
    if ($('#Cart').length) {
        callService('/Services/order.asmx/GetCartValue', { languageId: b2b.languageId }, function (text) {
            $('#Cart').text(text);
        });
    }
}

// The order button of the product page: every size with a quantity goes into the cart.
function addToCart() {
    var sizes = '';
    $('input[data-key]').each(function () {
        var quantity = parseInt($(this).val(), 10);
        if (quantity > 0) {
            sizes += $(this).attr('data-key') + '|' + quantity + '|' + $(this).attr('data-price') + ',';
        }
    });
    if (sizes === '') {
        jAlert(b2b.nothingToAddMessage, b2b.nothingToAddTitle);
        return false;
    }
    callService('/Services/order.asmx/AddToBasket', {
        languageId: b2b.languageId,
        articleId: parseInt(new RegExp('[?&]p=(\\d+)').exec(window.location.search)[1], 10),
        sizeQuantity: sizes,
        includeLogo: $('#IncludeLogo').is(':checked'),
        projectId: parseInt($('#ProjectIdValue').val(), 10) || 0
    }, function () {
        $('input[data-key]').val('');
        jAlert(b2b.addToBasketMessage, b2b.addToBasketTitle);
        refreshCart();
    });
    return false;
}

// The delete link of a cart row: asks, removes the article's lines and shows the cart again.
function deleteCartLine(articleId) {
    jConfirm(b2b.deleteFromBasketMessage, b2b.deleteFromBasketTitle, function (ok) {
        if (ok) {
            callService('/Services/order.asmx/DeleteCartLine', { languageId: b2b.languageId, articleId: articleId }, function () {
                window.location = '/order.aspx?l=' + b2b.languageId;
            });
        }
    });
    return false;
}

// A row of the order list opens the order popup.
function showOrder(orderId) {
    window.open('/popup/order.aspx?oid=' + orderId + '&l=' + b2b.languageId, 'order', 'width=800,height=600,scrollbars=yes');
}

// The delete image of the order list: asks, then hides the order from the list.
function LogicalDeleteOrder(title, message, orderId, languageId) {
    jConfirm(message, title, function (ok) {
        if (ok) {
            window.location = '/orderlist.aspx?action=delete&id=' + orderId + '&l=' + languageId;
        }
    });
}

$(function () {
    $('.brands').on('change', 'input', function () {
        showProducts(b2b.productGroupId);
    });
    $('.projects').on('change', 'input', function () {
        $('.projects input').not(this).prop('checked', false);
        showProducts(b2b.productGroupId);
    });
    $('#SearchBox').on('keyup', searchArticles);
    refreshCart();
});
