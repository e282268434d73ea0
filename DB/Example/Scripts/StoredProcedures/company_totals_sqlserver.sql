CREATE PROCEDURE company_{0}_totals AS
    SELECT 'Company {0}, created ' + CONVERT(varchar, GETDATE(), 121) AS total
