global using Button = CheckboxButton;
