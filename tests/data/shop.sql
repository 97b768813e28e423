-- The tests' own small data set, loaded after the schema (scripts/start.sh --test-data).
-- Log in as buyer@acme.test / secret (two projects, 10% discount) or other@other.test / secret2.

INSERT INTO b2b.language (languageid, languagecode, languagedescription) VALUES
    (1, 'nl', 'Nederlands'),
    (2, 'en', 'English');

INSERT INTO b2b.literal (languageid, code, value) VALUES
    (1, 'login.title', 'Aanmelden'),
    (2, 'login.title', 'Log in'),
    (1, 'topmenu.cart', 'Mijn winkelmandje'),
    (2, 'topmenu.cart', 'My cart');

INSERT INTO b2b.company (com_thresholdlow, com_thresholdhigh, com_b2bdiscountprc) VALUES (5, 20, 0);

INSERT INTO b2b.customer (customerid, co_name, co_email, co_orderemail, cus_language, discount) VALUES
    (1, 'Acme Workwear', 'buyer@acme.test', 'orders@acme.test', 'en', 10),
    (2, 'Other Trading', 'other@other.test', 'orders@other.test', 'nl', 0);

INSERT INTO b2b.customerlogin (customerloginid, customerid, loginname, passwordhash) VALUES
    (1, 1, 'buyer@acme.test', crypt('secret', gen_salt('bf'))),
    (2, 2, 'other@other.test', crypt('secret2', gen_salt('bf')));

INSERT INTO b2b.customerproject (customerprojectid, customerid, projectcd) VALUES
    (1, 1, 'HOSPITAL'),
    (2, 1, 'SCHOOL');

INSERT INTO b2b.deliveryaddress (customerdeliveryaddressid, deliveryaddresscd, customerid, cud_name1, cud_name2, cud_address1, cud_address2, cud_postcode, cud_city) VALUES
    (1, 'MAIN', 1, 'Acme Workwear', 'Warehouse', 'Dock Street 1', NULL, '1000 AA', 'Amsterdam'),
    (2, 'SITE', 1, 'Acme Workwear', 'Building site', 'Canal 7', NULL, '2000 BB', 'Haarlem'),
    (3, 'MAIN', 2, 'Other Trading', 'Office', 'Market 3', NULL, '3000 CC', 'Utrecht');

INSERT INTO b2b.brand (brandid, brandtitle) VALUES
    (1, 'Northwind'),
    (2, 'Contoso'),
    (3, 'Fabrikam');

INSERT INTO b2b.articlegroup (articlegroupid, articlegroupcode) VALUES
    (1, 'JACKETS'),
    (2, 'TROUSERS'),
    (3, 'SHIRTS');

INSERT INTO b2b.articlegrouptranslation (articlegroupid, languagecode, description) VALUES
    (1, 'nl', 'Jassen'), (1, 'en', 'Jackets'),
    (2, 'nl', 'Broeken'), (2, 'en', 'Trousers'),
    (3, 'nl', 'Overhemden'), (3, 'en', 'Shirts');

INSERT INTO b2b.b2btypetranslation (b2btypeid, languagecode, description) VALUES
    (1, 'nl', 'Winterjas'), (1, 'en', 'Winter jacket'),
    (2, 'nl', 'Werkbroek'), (2, 'en', 'Work trousers');

INSERT INTO b2b.article (articleid, articlecd, articlegroupid, brandid, b2btypeid, composition, model, color, articleimage, generaltext, info) VALUES
    (1, 'JK100', 1, 1, 1, '65% polyester 35% cotton', 'Parka', 'Navy', 'JK100.jpg', 'Warm parka', 'Machine wash 40' || chr(10) || 'Do not tumble dry'),
    (2, 'TR200', 2, 2, 2, '100% cotton', 'Cargo', 'Black', 'TR200.jpg', NULL, NULL),
    (3, 'SH300', 3, 3, NULL, '100% cotton', 'Oxford', 'White', 'SH300.jpg', NULL, NULL),
    (4, 'JK400', 1, 2, 1, '100% polyester', 'Softshell', 'Red', 'JK400.jpg', NULL, NULL);

INSERT INTO b2b.articletranslation (articleid, languagecode, description, subtitle) VALUES
    (1, 'nl', 'Parka winterjas', 'Waterdicht - winter'),
    (1, 'en', 'Parka winter jacket', 'Waterproof - winter'),
    (2, 'nl', 'Cargo werkbroek', NULL),
    (2, 'en', 'Cargo work trousers', NULL),
    (3, 'en', 'Oxford shirt', 'Classic'),
    (4, 'en', 'Softshell jacket', NULL);

INSERT INTO b2b.articlesize (articlesizeid, articleid, sizename, sequence, price, inventory) VALUES
    (1, 1, 'S', 1, 49.50, 2),
    (2, 1, 'M', 2, 49.50, 12),
    (3, 1, 'L', 3, 49.50, 50),
    (4, 1, 'XL', 4, 54.00, 20),
    (5, 1, 'MTW', 5, 60.00, 0),
    (6, 2, '48', 1, 35.00, 100),
    (7, 2, '50', 2, 35.00, 5),
    (8, 3, 'M', 1, 25.00, 30),
    (9, 4, 'S', 1, 80.00, 10),
    (10, 4, 'M', 2, 80.00, 10),
    (11, 4, 'L', 3, 80.00, 10);

INSERT INTO b2b.norm (normid, normcd) VALUES (1, 'EN343'), (2, 'EN471');
INSERT INTO b2b.normtranslation (normid, languagecode, description) VALUES
    (1, 'en', 'Protection against rain'), (1, 'nl', 'Bescherming tegen regen'), (2, 'en', 'High visibility');
INSERT INTO b2b.articlenorm (articleid, normid) VALUES (1, 1), (1, 2);

INSERT INTO b2b.scope (scopeid, scopecd) VALUES (1, 'OUTDOOR'), (2, 'CONSTRUCTION');
INSERT INTO b2b.scopetranslation (scopeid, languagecode, description) VALUES
    (1, 'en', 'Outdoor work'), (1, 'nl', 'Buitenwerk'), (2, 'en', 'Construction');
INSERT INTO b2b.articlescope (articleid, scopeid) VALUES (1, 1), (2, 2);

INSERT INTO b2b.customerprojectarticle (customerprojectid, articleid, generaltext) VALUES
    (1, 1, 'Hospital parka' || chr(10) || 'with name tag'),
    (1, 3, NULL),
    (2, 2, NULL);

-- An order placed in the afternoon.
INSERT INTO b2b.b2border (customerloginid, customerid, customerdeliveryaddressid, b2b_processed, odr_ordernr, reference, totalprice, discountprice, updatedat)
VALUES (1, 1, 1, true, 'B2B000001', 'AFTERNOON', 35, 3.5, '2026-03-02 15:04:05');

-- Product image (image type 2, Enums.eImageType.Product) of article 1: 400 x 300 pixels.
INSERT INTO b2b.image (imagetype, entityid, imageblob) VALUES
    (2, 1, decode('/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgyPC4zNDL/2wBDAQkJCQwLDBgNDRgyIRwhMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjL/wAARCAEsAZADASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD1CiiuM13XdSs9ZuLe3udkSbdq7FOMqD3HvXVTpuo7I5qlRU1dnZ0V55/wk2sf8/n/AJCT/Cj/AISbWP8An8/8hJ/hW31WfdGP1qHZnodFeef8JNrH/P5/5CT/AAo/4SbWP+fz/wAhJ/hR9Vn3QfWodmeh0V55/wAJNrH/AD+f+Qk/wo/4SbWP+fz/AMhJ/hR9Vn3QfWodmeh0V55/wk2sf8/n/kJP8KP+Em1j/n8/8hJ/hR9Vn3QfWodmeh0V55/wk2sf8/n/AJCT/Cj/AISbWP8An8/8hJ/hR9Vn3QfWodmeh0V55/wk2sf8/n/kJP8ACj/hJtY/5/P/ACEn+FH1WfdB9ah2Z6HRXnn/AAk2sf8AP5/5CT/Cj/hJtY/5/P8AyEn+FH1WfdB9ah2Z6HRXnn/CTax/z+f+Qk/wo/4SbWP+fz/yEn+FH1WfdB9ah2Z6HRXnn/CTax/z+f8AkJP8KP8AhJtY/wCfz/yEn+FH1WfdB9ah2Z6HRXnn/CTax/z+f+Qk/wAKP+Em1j/n8/8AISf4UfVZ90H1qHZnodFeef8ACTax/wA/n/kJP8KP+Em1j/n8/wDISf4UfVZ90H1qHZnodFeef8JNrH/P5/5CT/Cj/hJtY/5/P/ISf4UfVZ90H1qHZnodFZ2hXU15o1vcXD75X3bmwBnDEdvpWjXNJWbR0Rd0mFFFFIoKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACvPPE3/Iw3X/AAD/ANAFeh1554m/5GG6/wCAf+gCurC/G/Q5cV8C9TIooorvOAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigD0Twz/yL1r/wP/0M1rVk+Gf+Retf+B/+hmtavJqfG/U9an8C9AoooqCwooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAK888Tf8jDdf8A/9AFeh1554m/5GG6/4B/6AK6sL8b9DlxXwL1Miiiiu84AooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAPRPDP8AyL1r/wAD/wDQzWtWT4Z/5F61/wCB/wDoZrWryanxv1PWp/AvQKKKKgsKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACvPPE3/Iw3X/AAD/ANAFeh1554m/5GG6/wCAf+gCurC/G/Q5cV8C9TIooorvOAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigD0Twz/yL1r/wP/0M1rVk+Gf+Retf+B/+hmtavJqfG/U9an8C9AoooqCwooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAK888Tf8jDdf8A/9AFeh1554m/5GG6/4B/6AK6sL8b9DlxXwL1Miiiiu84AooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAPRPDP8AyL1r/wAD/wDQzWtWT4Z/5F61/wCB/wDoZrWryanxv1PWp/AvQKKKKgsKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACvPPE3/Iw3X/AAD/ANAFeh1554m/5GG6/wCAf+gCurC/G/Q5cV8C9TIooorvOAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigD0Twz/yL1r/wP/0M1rVk+Gf+Retf+B/+hmtavJqfG/U9an8C9AoooqCwooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAK888Tf8jDdf8A/9AFeh1554m/5GG6/4B/6AK6sL8b9DlxXwL1Miiiiu84AooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAPRPDP8AyL1r/wAD/wDQzWtWT4Z/5F61/wCB/wDoZrWryanxv1PWp/AvQKKKKgsKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACvPPE3/Iw3X/AAD/ANAFeh1554m/5GG6/wCAf+gCurC/G/Q5cV8C9TIooorvOAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigD0Twz/yL1r/wP/0M1rVk+Gf+Retf+B/+hmtavJqfG/U9an8C9AoooqCwooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAK888Tf8jDdf8A/9AFeh1554m/5GG6/4B/6AK6sL8b9DlxXwL1Miiiiu84AooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAPRPDP8AyL1r/wAD/wDQzWtWT4Z/5F61/wCB/wDoZrWryanxv1PWp/AvQKKKKgsKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACvPPE3/Iw3X/AAD/ANAFeh1554m/5GG6/wCAf+gCurC/G/Q5cV8C9TIooorvOAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigD0Twz/yL1r/wP/0M1rVk+Gf+Retf+B/+hmtavJqfG/U9an8C9AoooqCwooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooA//Z', 'base64'));

SELECT setval(pg_get_serial_sequence('b2b.' || t, c), 100)
FROM (VALUES ('language', 'languageid'), ('literal', 'literalid'), ('customer', 'customerid'), ('customerlogin', 'customerloginid'),
             ('customerproject', 'customerprojectid'), ('deliveryaddress', 'customerdeliveryaddressid'), ('brand', 'brandid'),
             ('articlegroup', 'articlegroupid'), ('article', 'articleid'), ('articlesize', 'articlesizeid'), ('norm', 'normid'),
             ('scope', 'scopeid')) AS s(t, c);
